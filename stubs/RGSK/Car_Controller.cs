// Stand-in for the racing kit's car controller, which is not part of this project: it holds the
// values that StatsSetter raises; the race itself is not rebuilt.
namespace RGSK
{
    public class Car_Controller : UnityEngine.MonoBehaviour
    {
        public float boost;
        public float brakeForce;
        public float topSpeed;
    }
}
