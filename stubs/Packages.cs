// Stand-in for Unity's events and UI and for the Unity packages that src/ uses (TextMesh Pro,
// post-processing, the standard 2D assets): not the packages themselves. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    /// <summary>
    /// Camera2DFollow in this stub snaps to the target's x and y in each LateUpdate and keeps its
    /// own z, unlike the standard asset, which eases toward the target with damping and look-ahead.
    /// </summary>
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        [SerializeField] float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingModel
    {
        public bool enabled;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public PostProcessingModel grain = new PostProcessingModel();
        public PostProcessingModel vignette = new PostProcessingModel();
        public PostProcessingModel chromaticAberration = new PostProcessingModel();
        public PostProcessingModel bloom = new PostProcessingModel();
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}

namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public Transform target;

        private void LateUpdate()
        {
            if (target != null)
            {
                transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
            }
        }
    }
}
