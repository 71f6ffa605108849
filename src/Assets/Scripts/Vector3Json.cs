namespace Assets.Scripts
{
    /// <summary>
    /// class for writing a Vector3 to json and reading it back
    /// </summary>
    public class Vector3Json
    {
        public float x;
        public float y;
        public float z;

        public Vector3Json(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
