// Stand-in for Com.Viperstudio.Geom.Matrix (a 2D affine matrix): written for this project from its caller, DBObject.
namespace Com.Viperstudio.Geom
{
    public class Matrix
    {
        public float A;
        public float B;
        public float C;
        public float D;
        public float Tx;
        public float Ty;

        public Matrix(float a, float b, float c, float d, float tx, float ty)
        {
            A = a;
            B = b;
            C = c;
            D = d;
            Tx = tx;
            Ty = ty;
        }
    }
}
