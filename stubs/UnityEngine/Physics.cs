// Stand-in for the Unity engine API (Camera, Ray, Physics.Raycast, colliders, LayerMask): a plain replacement written from the game's callers; a perspective projection and ray casts against boxes and spheres, no rendering or physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        Matrix4x4? m_Projection;

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        public float aspect => Screen.height > 0 ? Screen.width / (float)Screen.height : 1f;

        // The first enabled camera of an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.components)
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var c in Engine.components)
                    if (c is Camera cam && cam.isActiveAndEnabled) list.Add(cam);
                return list.ToArray();
            }
        }

        // Screen pixels (origin bottom left) and z = the distance along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            if (Math.Abs(local.z) < 1e-7f) return new Vector3(0, 0, local.z);
            float th = (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);
            float nx = local.x / (local.z * th * aspect), ny = local.y / (local.z * th);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        // A ray from the near plane through the pixel: passes through p when the pixel is WorldToScreenPoint(p).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var t = transform;
            float th = (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);
            float nx = 2f * pos.x / Screen.width - 1f, ny = 2f * pos.y / Screen.height - 1f;
            var dir = new Vector3(nx * th * aspect, ny * th, 1f);
            Quaternion r = t.rotation;
            return new Ray(t.position + r * (dir * m_NearClipPlane), r * dir);
        }

        public Matrix4x4 projectionMatrix
        {
            get => m_Projection ?? Matrix4x4.Perspective(m_FieldOfView, aspect, m_NearClipPlane, m_FarClipPlane);
            set => m_Projection = value;
        }

        public void ResetProjectionMatrix() => m_Projection = null;
        /// <summary>
        /// Does nothing; Unity's version makes the view matrix follow the camera's transform again
        /// after it was overridden.
        /// </summary>
        public void ResetWorldToCameraMatrix() { }
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        // Distance along the (normalized) ray to where it enters the collider; a ray starting inside does not hit.
        internal abstract bool Intersect(Ray ray, out float distance);
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        // Tested in the object's own space, so the box turns and scales with its transform.
        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0;
            var t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = m_Center - m_Size * 0.5f, max = m_Center + m_Size * 0.5f;
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                double oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                double lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-12)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                double t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            distance = (float)tmin;
            return true;
        }
    }

    public sealed class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0;
            var t = transform;
            Vector3 c = t.TransformPoint(m_Center), s = t.lossyScale;
            double r = m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - c;
            double b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
            if (cc <= 0) return false;   // starts inside
            double disc = b * b - cc;
            if (disc < 0) return false;
            double hit = -b - Math.Sqrt(disc);
            if (hit < 0) return false;
            distance = (float)hit;
            return true;
        }
    }

    public static class Physics
    {
        // Against the enabled colliders of active objects whose layer is in the mask; the nearest hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (var c in Engine.components)
            {
                if (!(c is Collider col) || col.m_Destroyed || !col.enabled || !col.gameObject.activeInHierarchy) continue;
                if (((1 << col.gameObject.layer) & layerMask) == 0) continue;
                if (!col.Intersect(ray, out float d) || d > maxDistance) continue;
                if (found && d >= hitInfo.distance) continue;
                found = true;
                // The normal is left at its default zero vector; Unity's Physics.Raycast fills in
                // the surface normal at the hit point.
                hitInfo = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
            }
            return found;
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        // Host API: names a layer (as the project's tag manager would).
        public static void SetLayerName(int layer, string name) => s_Names[layer] = name;

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
