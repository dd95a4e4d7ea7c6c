using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
	public class Physics : IDisposable
	{
		public static float GlobalGravity { get; set; } = 0;

		/// <summary>
		/// The entity that contains the physics component
		/// </summary>
		public Entity Parent { get; private set; }

		/// <summary>
		/// The acceleration coming from the gravitational constant
		/// </summary>
		public Vector2 GravitationalForce { get { return GravityEnabled ? Vector2.UnitY * GlobalGravity : Vector2.Zero; } }
		public bool GravityEnabled { get; set; } = false;

		public ForceType ForceType = ForceType.IMPULSE;
		/// <summary>
		/// The acceleration coming from applied forces (removed once any object takes a step in the time step)
		/// </summary>
		public Vector2 AppliedForce { get; private set; } = Vector2.Zero;
		/// <summary>
		/// Normal force from a solid surface to the given physics object
		/// </summary>
		public Vector2 NormalForce { get; set; } = Vector2.Zero;
		public Vector2 FrictionForce { get; set; } = Vector2.Zero;

		/// <summary>
		/// The result of adding all the acceleration inputs together (gravity, applied forces, normal forces, friction, et cetera)
		/// </summary>
		public Vector2 TotalForce { get; private set; } = Vector2.Zero;

		public Vector2 Acceleration { get { return ForceType == ForceType.IMPULSE ? TotalForce : Vector2.Zero; } }

		public Vector2 Velocity = Vector2.Zero;

		public Vector2 MaxVelocity = Vector2.One * 500;

		public bool IsPaused { get; private set; } = false;

		public Physics(Entity parent = null)
		{ Parent = parent; }
		~Physics()
		{ Destroy(); }

		/// <summary>
		/// Creating a physics object to apply forces
		/// </summary>
		/// <param name="maxVelocity">the max speed of the object</param>
		/// <param name="friction">the amount of friction applied to the physics object based on the value</param>
		/// <param name="isGravityEnabled">whether or not gravity affects the physics object</param>
		public void Create(float maxVelocity, float friction, bool isGravityEnabled = false)
		{ Create(maxVelocity, Vector2.One * friction, isGravityEnabled); }

		/// <summary>
		/// Creating a physics object to apply forces
		/// </summary>
		/// <param name="maxVelocity">the max speed of the object</param>
		/// <param name="friction">the amount of friction applied to the physics object based on the value</param>
		/// <param name="isGravityEnabled">whether or not gravity affects the physics object</param>
		public void Create(float maxVelocity, Vector2 friction, bool isGravityEnabled = false)
		{
			MaxVelocity = Vector2.One * maxVelocity;
			FrictionForce = friction;
			GravityEnabled = isGravityEnabled;
			Velocity = Vector2.Zero;
			AppliedForce = Vector2.Zero;
		}

		/// <summary>
		/// Updating the physics by a step
		/// </summary>
		public void Update()
		{
			if (IsPaused)
				return;

			if (ForceType == ForceType.IMPULSE)
				Velocity += AppliedForce;
			else
				Velocity = AppliedForce;
			Velocity += GravitationalForce;
			if (System.Math.Abs(Velocity.X) > System.Math.Abs(MaxVelocity.X))
				Velocity.X = MaxVelocity.X * System.Math.Sign(Velocity.X);
			if (System.Math.Abs(Velocity.Y) > System.Math.Abs(MaxVelocity.Y))
				Velocity.Y = MaxVelocity.Y * System.Math.Sign(Velocity.Y);

			// Multiplying by delta time to get delta x
			Vector2 step = Velocity * Timer.DeltaTime;

			// Taking a step
			TakeStep(step);

			// Calculating friction and applying it
			if (FrictionForce != Vector2.Zero)
			{
				Vector2 deltaV = -FrictionForce * Timer.DeltaTime;
				if (Velocity.X < 0)
					deltaV.X = -deltaV.X;
				if (Velocity.Y < 0)
					deltaV.Y = -deltaV.Y;

				if (System.Math.Abs(deltaV.X) > System.Math.Abs(Velocity.X))
					Velocity.X = 0;
				else
					Velocity.X += deltaV.X;
				if (System.Math.Abs(deltaV.Y) > System.Math.Abs(Velocity.Y))
					Velocity.Y = 0;
				else
					Velocity.Y += deltaV.Y;
			}

			AppliedForce = Vector2.Zero;
		}

		public void ApplyForce(Vector2 force)
		{ AppliedForce = force; }
		public void ApplyForce(Vector2 force, ForceType forceType)
		{ ForceType = forceType; AppliedForce = force; }

		/// <summary>
		/// Tyring to take a step through the physics object
		/// </summary>
		/// <param name="step">the amount to travel in a direction</param>
		void TakeStep(Vector2 step)
		{
			if (step == Vector2.Zero)
				return;

			Vector2 stepCorrection = Vector2.Zero;
			Vector2 propensity = new Vector2(System.Math.Sign(Velocity.X), System.Math.Sign(Velocity.Y));
			List<ICollision> solids = Parent.GetComponents<ICollision>().Cast<ICollision>().Where(c => c.IsSolid).ToList();
			if (solids.Count() == 0)
			{
				Parent.Transform.Position += step;
				return;
			}

			foreach (ICollision collision in solids)
			{
				if (step.X == 0)
					continue;

				while (collision.IntersectsWithSolid((step + stepCorrection) * Vector2.UnitX))
				{
					if (System.Math.Abs(Velocity.X) < System.Math.Abs(propensity.X)) {
						Velocity.X = 0;
					}
					else
						Velocity.X -= propensity.X;
					stepCorrection.X -= propensity.X * Timer.DeltaTime;
				}
			}
			Parent.Transform.Position += (step + stepCorrection) * Vector2.UnitX;
			
			foreach (ICollision collision in solids)
			{
				if (step.Y == 0)
					continue;

				while (collision.IntersectsWithSolid((step + stepCorrection) * Vector2.UnitY))
				{
					if (System.Math.Abs(Velocity.Y) < System.Math.Abs(propensity.Y)) {
						Velocity.Y = 0;
					}
					else
						Velocity.Y -= propensity.Y;
					stepCorrection.Y -= propensity.Y * Timer.DeltaTime;
				}
			}
			Parent.Transform.Position += (step + stepCorrection) * Vector2.UnitY;
		}

		public void Pause()
		{ IsPaused = true; }
		public void UnPause()
		{ IsPaused = false; }
		public void TogglePause()
		{ IsPaused = !IsPaused; }

		public void Destroy()
		{ Dispose(); }
		public void Dispose()
		{ }
	}
}
