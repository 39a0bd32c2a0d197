// Stand-in for the Unity engine (UnityEngine): the Transform hierarchy with local and world poses.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub multiplies scales per axis and ignores parent rotation. Unity's lossyScale comes
    /// from the rotated world matrix, so the two differ under rotated parents with non-uniform
    /// scale.
    /// </summary>
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
        public Vector3 position
        {
            get => par == null ? lp : par.position + par.rotation * Vector3.Scale(par.lossyScale, lp);
            set => lp = par == null ? value : Div(Quaternion.Inverse(par.rotation) * (value - par.position), par.lossyScale);
        }
        public Quaternion rotation
        {
            get => par == null ? lr : par.rotation * lr;
            set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform parent { get => par; set => SetParent(value); }

        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, par)) return;
            for (var t = p; t != null; t = t.par)
                if (t == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            par?.children.Remove(this);
            par = p;
            p?.children.Add(this);
            position = wp;
            rotation = wr;
            ls = p == null ? ws : Div(ws, p.lossyScale);
            Engine.Walk(go);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => lr = (lr * Quaternion.Euler(eulers)).Norm();
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        static float D(float a, float b) => b == 0f ? 0f : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
    }
}
