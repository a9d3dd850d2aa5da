/*
 * Lazily builds one GameObject carrying this component on first access to Instance and keeps it
 * across scene loads, so code that is not a MonoBehaviour can start coroutines on it.
 */
using UnityEngine;

namespace moose.dev
{
    public class CoroutineRunner : MonoBehaviour
    {
        private static CoroutineRunner instance;
        public static CoroutineRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject obj = new GameObject("JumpScreamCoroutineRunner");
                    instance = obj.AddComponent<CoroutineRunner>();
                    DontDestroyOnLoad(obj); // Keeps the runner alive between scene loads
                }
                return instance;
            }
        }
    }
}
