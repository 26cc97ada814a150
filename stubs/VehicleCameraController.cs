// Stand-in for EVP's vehicle camera: a behaviour that only holds the target it follows.
namespace EVP
{
	public class VehicleCameraController : UnityEngine.MonoBehaviour
	{
		public UnityEngine.Transform target;
	}
}
