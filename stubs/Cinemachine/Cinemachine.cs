// Stand-in for the Cinemachine 2 package (not available here): virtual cameras hold the fields the
// game sets, and the brain puts its Camera on the live virtual camera (the enabled one of highest
// priority, of those on the layers its camera sees) every LateUpdate. When the live camera changes it
// blends from the Camera's state then (position and lens: the cameras do not turn in this 2D game)
// to the new camera's, over the blend's time along its style's curve: the custom blend for the pair
// of names (the wildcard **ANY CAMERA** at one end or both, the exact names first), else the default
// blend; Cut is at once, and Custom (the stand-in holds no curve) is linear. The framing transposer keeps the follow target at the
// camera distance and moves the virtual camera only as far as keeps the target inside its dead
// zone (no damping); the confiner moves the camera's view back inside its bounding shape, leaving
// the virtual camera where it is. Written from the game's calls and Cinemachine's documented
// behaviour.
using System;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
        public static LensSettings Default { get { return new LensSettings { OrthographicSize = 5f }; } }
    }

    [Serializable]
    public struct CinemachineBlendDefinition
    {
        public enum Style { Cut, EaseInOut, EaseIn, EaseOut, HardIn, HardOut, Linear, Custom }
        public Style m_Style;
        public float m_Time;
        public CinemachineBlendDefinition(Style style, float time) { m_Style = style; m_Time = time; }
    }

    public class CinemachineBlenderSettings : ScriptableObject
    {
        [Serializable]
        public struct CustomBlend
        {
            public string m_From;
            public string m_To;
            public CinemachineBlendDefinition m_Blend;
        }

        public CustomBlend[] m_CustomBlends = new CustomBlend[0];
        public const string kBlendFromAnyCameraLabel = "**ANY CAMERA**";

        /// <summary>The blend for the pair of camera names, the most specific match first; else defaultBlend.</summary>
        public CinemachineBlendDefinition GetBlendForVirtualCameras(string fromCameraName, string toCameraName, CinemachineBlendDefinition defaultBlend)
        {
            var matches = m_CustomBlends.Where(b => (b.m_From == fromCameraName || b.m_From == kBlendFromAnyCameraLabel) && (b.m_To == toCameraName || b.m_To == kBlendFromAnyCameraLabel))
                          .OrderBy(b => (b.m_From == kBlendFromAnyCameraLabel ? 1 : 0) + (b.m_To == kBlendFromAnyCameraLabel ? 1 : 0));
            return matches.Any() ? matches.First().m_Blend : defaultBlend;
        }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;
        public Transform m_Follow;
        [NonSerialized] internal int m_Activation_Order;
        static int s_Activations;

        protected virtual void OnEnable() { m_Activation_Order = ++s_Activations; }

        public virtual void ForceCameraPosition(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }

        /// <summary>Where the camera stands this frame, seen through output (null: not known).</summary>
        internal virtual void Update_State(Camera output) {}
        internal virtual float Orthographic_Size { get { return 5f; } }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour {}

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
        public float m_DeadZoneWidth;
        public float m_DeadZoneHeight;
        public float m_CameraDistance = 10f;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = LensSettings.Default;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return GetComponentInChildren<T>(true); }

        internal override float Orthographic_Size { get { return m_Lens.OrthographicSize; } }

        /// <summary>
        /// Not in stock Cinemachine: takes over at once the follow target that code has set.
        /// </summary>
        public void StoreReferences() { Update_State(null); }

        internal override void Update_State(Camera output)
        {
            if (m_Follow == null) return;
            var framing = GetCinemachineComponent<CinemachineFramingTransposer>();
            var target = m_Follow.position;
            float z = target.z - (framing != null ? framing.m_CameraDistance : 0f);
            if (framing == null || output == null)
            {
                transform.position = new Vector3(target.x, target.y, z);
                return;
            }
            // The target's place in the output's viewport, against the dead zone around (m_ScreenX, m_ScreenY).
            float width = 2f * m_Lens.OrthographicSize * output.aspect, height = 2f * m_Lens.OrthographicSize;
            var position = transform.position;
            float dx = Outside((target.x - position.x) / width + 0.5f, framing.m_ScreenX, framing.m_DeadZoneWidth) * width;
            float dy = Outside((target.y - position.y) / height + 0.5f, framing.m_ScreenY, framing.m_DeadZoneHeight) * height;
            transform.position = new Vector3(position.x + dx, position.y + dy, z);
        }

        static float Outside(float value, float centre, float size)
        {
            float min = centre - size / 2f, max = centre + size / 2f;
            return value < min ? value - min : value > max ? value - max : 0f;
        }
    }

    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;
        public bool m_ConfineScreenEdges = true;

        public void InvalidatePathCache() {}

        /// <summary>How far the confiner moves the camera of vcam to keep its view inside the shape.</summary>
        public Vector3 GetCameraDisplacement(CinemachineVirtualCameraBase vcam)
        {
            if (m_BoundingShape2D == null || vcam == null) return Vector3.zero;
            var b = m_BoundingShape2D.bounds;
            var p = vcam.transform.position;
            var output = Camera.main;
            float half_h = m_ConfineScreenEdges ? vcam.Orthographic_Size : 0f;
            float half_w = half_h * (output != null ? output.aspect : (float)Screen.width / Screen.height);
            return new Vector3(Clamp(p.x, b.min.x + half_w, b.max.x - half_w) - p.x, Clamp(p.y, b.min.y + half_h, b.max.y - half_h) - p.y, 0f);
        }

        static float Clamp(float v, float min, float max) { return min > max ? (min + max) / 2f : Mathf.Clamp(v, min, max); }
    }

    /// <summary>It updates after the game's scripts have moved the cameras' targets.</summary>
    [DefaultExecutionOrder(1000)]
    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);
        public CinemachineBlenderSettings m_CustomBlends;

        /// <summary>Of the virtual cameras on the layers its camera sees, the live one.</summary>
        public CinemachineVirtualCameraBase ActiveVirtualCamera
        {
            get
            {
                var camera = GetComponent<Camera>();
                int mask = camera != null ? camera.cullingMask : -1;
                return FindObjectsOfType<CinemachineVirtualCameraBase>().Where(v => v.isActiveAndEnabled && (mask & (1 << v.gameObject.layer)) != 0)
                       .OrderByDescending(v => v.m_Priority).ThenByDescending(v => v.m_Activation_Order).FirstOrDefault();
            }
        }

        protected virtual void LateUpdate()
        {
            var vcam = ActiveVirtualCamera;
            var camera = GetComponent<Camera>();
            if (vcam == null || camera == null) return;
            vcam.Update_State(camera);
            var confiner = vcam.GetComponent<CinemachineConfiner>();
            var displacement = confiner != null && confiner.enabled ? confiner.GetCameraDisplacement(vcam) : Vector3.zero;
            transform.position = vcam.transform.position + displacement;
            transform.rotation = vcam.transform.rotation;
            camera.orthographicSize = vcam.Orthographic_Size;
            Blend(vcam, camera);
        }

        CinemachineVirtualCameraBase m_Live;
        CinemachineBlendDefinition m_Blend;
        float m_Blend_Elapsed;
        Vector3 m_From_Position, m_Position;
        float m_From_Size, m_Size;

        /// <summary>
        /// On a change of live camera, starts the blend from the state the camera had to the new
        /// camera's; while it runs, puts the camera between the two along the style's curve.
        /// </summary>
        void Blend(CinemachineVirtualCameraBase vcam, Camera camera)
        {
            m_Blend_Elapsed += Time.deltaTime;
            if (vcam != m_Live)
            {
                m_Blend = m_Live == null ? default : m_CustomBlends != null ? m_CustomBlends.GetBlendForVirtualCameras(m_Live.name, vcam.name, m_DefaultBlend) : m_DefaultBlend;
                (m_Live, m_Blend_Elapsed, m_From_Position, m_From_Size) = (vcam, 0f, m_Position, m_Size);
            }
            if (m_Blend.m_Style != CinemachineBlendDefinition.Style.Cut && m_Blend_Elapsed < m_Blend.m_Time)
            {
                float t = Curve(m_Blend.m_Style, m_Blend_Elapsed / m_Blend.m_Time);
                transform.position = m_From_Position + (transform.position - m_From_Position) * t;
                camera.orthographicSize = m_From_Size + (camera.orthographicSize - m_From_Size) * t;
            }
            (m_Position, m_Size) = (transform.position, camera.orthographicSize);
        }

        /// <summary>The share of the way from the outgoing camera to the incoming one at time t of 0..1.</summary>
        static float Curve(CinemachineBlendDefinition.Style style, float t)
        {
            switch (style)
            {
                case CinemachineBlendDefinition.Style.EaseInOut: return t * t * (3f - 2f * t); // S-shaped
                case CinemachineBlendDefinition.Style.EaseIn: return t + t * t - t * t * t;    // linear out, easy in
                case CinemachineBlendDefinition.Style.EaseOut: return 2f * t * t - t * t * t;  // easy out, linear in
                case CinemachineBlendDefinition.Style.HardIn: return t * t;                    // easy out, hard in
                case CinemachineBlendDefinition.Style.HardOut: return t * (2f - t);            // hard out, easy in
                default: return t;
            }
        }
    }
}
