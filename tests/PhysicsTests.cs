/*
 * Steps the Physics component of entities in the probe scene one Update at a time and checks
 * velocity and position against worked numbers. xUnit builds a new instance for each test, so each
 * test gets a fresh game from the constructor and is stopped on Dispose. Positions are checked as
 * velocity times Timer.DeltaTime, which the tests take to stay fixed across direct Update calls.
 */
using System;
using Xunit;
using static RalreLin.Tests.Harness;

namespace RalreLin.Tests
{
    public class PhysicsTests : IDisposable
    {
        public PhysicsTests()
        {
            Start("probe");
            Frames(2); // for a delta time
        }

        public void Dispose() => Stop();

        /// <summary>
        /// Places an entity in whatever scene is current and creates it with a Transform at the
        /// given position; its Physics still needs Create before use.
        /// </summary>
        private static Entity AddEntity(Vector2 position)
        {
            Entity entity = SceneManager.CurrentScene.AddObject<Entity>();
            entity.Create(new Transform(position));
            return entity;
        }

        [Fact]
        public void ImpulsesAddToTheVelocityAndVelocityForcesSetIt()
        {
            Physics physics = AddEntity(new Vector2(100, 100)).Physics;
            physics.Create(500, 0);
            physics.ApplyForce(new Vector2(10, 0));
            physics.Update();
            physics.ApplyForce(new Vector2(10, 0));
            physics.Update();
            Assert.Equal(new Vector2(20, 0), physics.Velocity);
            // Each update moves by the velocity held at that point: 10 * dt on the first and 20 *
            // dt on the second, so 30 * dt in all.
            Assert.Equal(100 + 30 * Timer.DeltaTime, physics.Parent.Transform.Position.X, 3);

            physics.ApplyForce(new Vector2(0, 10), ForceType.VELOCITY);
            physics.Update();
            physics.ApplyForce(new Vector2(0, 10));
            physics.Update();
            Assert.Equal(new Vector2(0, 10), physics.Velocity);
            physics.Update();
            Assert.Equal(Vector2.Zero, physics.Velocity); // nothing applied: no velocity
        }

        [Fact]
        public void GravityPullsFrictionSlowsToAStopAndVelocityIsCapped()
        {
            Physics.GlobalGravity = 3;
            Physics falling = AddEntity(new Vector2(100, 100)).Physics;
            falling.Create(500, 0, true);
            falling.Update();
            falling.Update();
            Assert.Equal(new Vector2(0, 6), falling.Velocity);
            // Gravity adds 3 per update, so the velocity goes to 3 and then 6, and a positive Y
            // velocity moves the entity to larger Y.
            Assert.True(falling.Parent.Transform.Position.Y > 100);

            Physics capped = AddEntity(new Vector2(200, 100)).Physics;
            capped.Create(50, 0);
            capped.ApplyForce(new Vector2(-80, 80));
            capped.Update();
            // The cap of 50 clamps each axis separately; a cap on length would give about 35.36
            // per axis instead.
            Assert.Equal(new Vector2(-50, 50), capped.Velocity);

            Physics sliding = AddEntity(new Vector2(300, 100)).Physics;
            sliding.Create(500, 10 / Timer.DeltaTime / 4); // loses 2.5 a step
            sliding.ApplyForce(new Vector2(-6, 6));
            sliding.Update();
            // Friction takes 2.5 from each axis's magnitude, so 6 becomes 3.5.
            Assert.Equal(-3.5f, sliding.Velocity.X, 3);
            Assert.Equal(3.5f, sliding.Velocity.Y, 3);
            // 3.5 falls to 1.0, and then 1.0 is clamped to 0 rather than going to -1.5.
            sliding.Update();
            sliding.Update();
            Assert.Equal(Vector2.Zero, sliding.Velocity); // stops, never turns back
        }

        [Fact]
        public void PausedPhysicsDoesNotMove()
        {
            Physics physics = AddEntity(new Vector2(100, 100)).Physics;
            physics.Create(500, 0);
            physics.Pause();
            physics.ApplyForce(new Vector2(10, 0));
            physics.Update();
            Assert.Equal(Vector2.Zero, physics.Velocity);
            Assert.Equal(new Vector2(100, 100), physics.Parent.Transform.Position);

            physics.UnPause();
            physics.Update();
            // The force applied while paused was kept and only takes effect on the first unpaused
            // update.
            Assert.Equal(new Vector2(10, 0), physics.Velocity);
        }

        [Fact]
        public void SolidsStopAStepAtEachOther()
        {
            Entity mover = AddEntity(new Vector2(100, 100)), wall = AddEntity(new Vector2(120, 100));
            mover.AddComponent<CollisionBox>().Create(10, 10, true);
            wall.AddComponent<CollisionBox>().Create(10, 10, true);
            mover.Physics.Create(1000, 0);

            for (int i = 0; i < 5; i++)
            {
                // A velocity force on every step holds the speed at 200 instead of letting it
                // build.
                mover.Physics.ApplyForce(new Vector2(200, 0), ForceType.VELOCITY);
                mover.Physics.Update();
            }
            Assert.InRange(mover.Transform.Position.X, 105, 110); // its right side stops at the wall's left
            // The collision stops only the X movement and leaves Y alone.
            Assert.Equal(100, mover.Transform.Position.Y);
        }
    }
}
