// Stands in for UnityEngine.WaitForFixedUpdate: a coroutine yield that resumes at the next physics step (here: the next frame).
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
