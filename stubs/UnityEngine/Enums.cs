// Stand-in for the UnityEngine enums the game and the other stand-ins name: CameraClearFlags,
// RigidbodyInterpolation.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
	}
}
