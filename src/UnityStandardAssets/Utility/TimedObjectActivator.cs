using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Runs each entry's action once, counting its delay from when this component wakes.
    /// WaitForSeconds uses scaled time, so a time scale of zero holds every pending action.
    /// </summary>
    public class TimedObjectActivator : MonoBehaviour
    {
        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call
        }

        [System.Serializable]
        public class Entry
        {
            public GameObject target;       // The target game objec to activate etc.
            public Action action;           // The action to produce when time is elapsed
            public float delay;             // The delay in seconds
        }

        [System.Serializable]
        public class Entries
        {
            public Entry[] entries;         // The entries used
        }

        public Entries entries = new Entries();  // The entries
        

        private void Awake()
        {
            // Process all the entries
            for (int i = 0; i < entries.entries.Length; i++)
            {
                switch (entries.entries [i].action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entries.entries[i]));
                        break;

                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entries.entries[i]));
                        break;

                    case Action.Destroy:
                        // Destroy takes the delay itself, so this action needs no coroutine.
                        Destroy(entries.entries[i].target, entries.entries[i].delay);
                        break;

                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entries.entries[i]));
                        break;
                }
            }
        }


        private IEnumerator Activate(Entry entry)
        {
            // Wait for the delay
            yield return new WaitForSeconds(entry.delay);

            // Activate the target game object
            entry.target.SetActive(true);
        }


        private IEnumerator Deactivate(Entry entry)
        {
            // Wait for the delay
            yield return new WaitForSeconds(entry.delay);

            // Deactivate the target game object
            entry.target.SetActive(false);
        }


        private IEnumerator ReloadLevel(Entry entry)
        {
            // Wait for the delay
            yield return new WaitForSeconds(entry.delay);

            // Reload the level
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
        }
    }
}
