// Stand-in for the UnityEngine enums the game and the other stand-ins name: Space, CameraClearFlags,
// RigidbodyInterpolation.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1,
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2,
	}
}
