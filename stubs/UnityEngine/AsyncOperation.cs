// Stand-in for UnityEngine.AsyncOperation: background work a coroutine can wait for.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
