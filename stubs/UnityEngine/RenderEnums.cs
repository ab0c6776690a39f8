// Stand-in for UnityEngine's texture and camera setting enums (engine not available here): the values the game names.
namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum CameraClearFlags { Skybox = 1 }
	public enum DepthTextureMode { None = 0 }
	public enum RenderingPath { VertexLit = 0 }
}
