using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EB
{
    public static class UIUtils
    {
        /// <summary>
        /// Shows the presentation prefab at the path (its root carries presentationType) in the
        /// shared component instance, and waits until it is made and, unless told otherwise, until
        /// its UI dependencies are ready.
        /// </summary>
        public static IEnumerator CreatePresentationSCI(string path, SharedComponentInstance sci, System.Type presentationType, bool waitForDependencies = true)
        {
            Component presentation = Resources.Load(path, presentationType) as Component;
            if (presentation == null)
            {
                EB.Debug.LogError("UIUtils > no presentation {0} at {1}", presentationType.Name, path);
                yield break;
            }
            sci.prefab = presentation.gameObject;
            yield return WaitForPresentation(sci);
            if (waitForDependencies)
            {
                bool ready = false;
                WaitForUIDependencies(() => ready = true, GetUIDependencies(sci.instance.GetComponent(presentationType)));
                while (!ready)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Waits until every shared component instance on or under the component has made its
        /// instance.
        /// </summary>
        public static IEnumerator WaitForPresentation(Component root)
        {
            foreach (SharedComponentInstance sci in root.GetComponentsInChildren<SharedComponentInstance>(true))
            {
                while (sci != null && sci.instance == null)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// The UI dependencies below the component (not the component itself).
        /// </summary>
        public static List<UIDependency> GetUIDependencies(Component root)
        {
            List<UIDependency> dependencies = new List<UIDependency>();
            foreach (UIDependency dependency in root.GetComponentsInChildren<UIDependency>(true))
            {
                if (!ReferenceEquals(dependency, root))
                {
                    dependencies.Add(dependency);
                }
            }
            return dependencies;
        }

        /// <summary>
        /// Calls onReady once every dependency is ready (at once when there is none); a dependency
        /// that is deactivated first calls onDeactivated instead.
        /// </summary>
        public static void WaitForUIDependencies(EB.Action onReady, ICollection<UIDependency> dependencies, EB.Action onDeactivated = null)
        {
            List<UIDependency> waiting = new List<UIDependency>();
            foreach (UIDependency dependency in dependencies)
            {
                if (!dependency.IsReady())
                {
                    waiting.Add(dependency);
                }
            }
            if (waiting.Count == 0)
            {
                FuseUtil.SafeInvoke(onReady);
                return;
            }
            foreach (UIDependency dependency in waiting)
            {
                UIDependency current = dependency;
                EB.Action previous = current.onReadyCallback;
                current.onReadyCallback = () =>
                {
                    FuseUtil.SafeInvoke(previous);
                    if (waiting.Remove(current) && waiting.Count == 0)
                    {
                        FuseUtil.SafeInvoke(onReady);
                    }
                };
                if (onDeactivated != null)
                {
                    current.onDeactivateCallback = onDeactivated;
                }
            }
        }

        /// <summary>
        /// The object's path from the top of the scene, for messages.
        /// </summary>
        public static string GetFullName(GameObject go)
        {
            if (go == null)
            {
                return "null";
            }
            Transform parent = go.transform.parent;
            return parent != null ? GetFullName(parent.gameObject) + "/" + go.name : go.name;
        }

        /// <summary>
        /// Sets the text of the label on the named object below the root, and shows or hides it.
        /// </summary>
        public static void SetLabelContents(GameObject root, string name, string text, bool visible)
        {
            UILabel label = Util.FindComponent<UILabel>(root, name);
            if (label == null)
            {
                EB.Debug.LogWarning("UIUtils > no label {0} under {1}", name, GetFullName(root));
                return;
            }
            label.text = text;
            label.gameObject.SetActive(visible);
        }
    }
}
