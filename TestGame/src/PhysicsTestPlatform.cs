/*
 * A floor entity made of a 700 by 32 collision box, with physics created from zero values. It is
 * drawn as a green filled rectangle at its transform position.
 */
using RalreLin;

namespace TestGame
{
    public class PhysicsTestPlatform : Entity
    {
        public PhysicsTestPlatform(string tag = "") : base(tag)
        {

        }

        ~PhysicsTestPlatform()
        {
            Destroy();
        }

        public override void Create(Transform transform)
        {
            base.Create(transform);

            CollisionBox collider = AddComponent<CollisionBox>();
            collider.Create(700, 32, true);

            Physics.Create(0, 0, false);
        }

        public override void Draw()
        {
            base.Draw();

            // The rectangle size is hardcoded to match the collision box, so the two must change
            // together.
            Renderer.FillRect(Transform.Position, new Vector2(700, 32), Color.GREEN);
        }

        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
