/*
 * Holds position, rotation, zoom and origin for a 2D view and turns them into a transform matrix.
 * MaxZoom and MinZoom are set to 3.9 and 0.1 here and can only change inside this class.
 */
using Microsoft.Xna.Framework;
namespace DorsaRio.Objects
{
    public class Camera2D
    {
        public float Zoom { get; set; }
        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 Origin { get; set; }
        public float MaxZoom { get; private set; }
        public float MinZoom { get; private set; }

        public Camera2D()
        {
            Zoom = 1.0f;
            MaxZoom = 3.9f;
            MinZoom = 0.1f;
            Position = Vector2.Zero;
            Rotation = 0.0f;
            Origin = Vector2.Zero;
        }


        public void Move(Vector2 direction)
        {
            Position += direction;
        }

        public Matrix GetTransform()
        {
            Matrix positionMatrix = Matrix.CreateTranslation(new Vector3(Position.X, Position.Y, 0));
            Matrix rotation = Matrix.CreateRotationZ(Rotation);
            Matrix zoom = Matrix.CreateScale(new Vector3(Zoom, Zoom, 1));
            Matrix modifyOrigin = Matrix.CreateTranslation(new Vector3(Origin.X, Origin.Y, 0));
            // XNA multiplies row vectors, so these steps apply left to right. With Position
            // (10,0), Zoom 2 and Origin (640,360), the point (0,0) becomes (10,0), then (20,0),
            // then (660,360).
            Matrix finalMatrix = positionMatrix * rotation * zoom * modifyOrigin;

            return finalMatrix;
        }

        public Matrix GetTransform2()
        {
            // Unlike GetTransform, Position is subtracted and only half of Origin is added. With
            // Origin (640,360), Position (100,0), Zoom 1 and no rotation, the world point (100,0)
            // maps to (320,180).
            Matrix finalMatrix = Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) * Matrix.CreateRotationZ(Rotation) * Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) * Matrix.CreateTranslation(new Vector3(Origin.X*0.5f, Origin.Y*0.5f, 0));
            
            return finalMatrix;
        }
    }
}
