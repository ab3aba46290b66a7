// Stand-in for DG.Tweening (DOTween by Demigiant): shortcut tweens on Unity types. Not DOTween: the least the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    /// <summary>Shortcuts: each tween has its object as target (for DOTween.Kill) and reads its start value
    /// when it first runs.</summary>
    public static class ShortcutExtensions {
        static Tweener Make(object target, float duration, Func<Action<float>> setup) => new Tweener(target, duration, setup);

        static float L(float a, float b, float k) => k == 1f ? b : a + (b - a) * k;
        static Vector3 L(Vector3 a, Vector3 b, float k) => new Vector3(L(a.x, b.x, k), L(a.y, b.y, k), L(a.z, b.z, k));
        static Color L(Color a, Color b, float k) => new Color(L(a.r, b.r, k), L(a.g, b.g, k), L(a.b, b.b, k), L(a.a, b.a, k));

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
            Make(target, duration, () => { float a = get(); return k => set(L(a, end, k)); });

        static Tweener Vec(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            Make(target, duration, () => { Vector3 a = get(); return k => set(L(a, end, k)); });

        static Tweener Col(object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            Make(target, duration, () => { Color a = get(); return k => set(L(a, end, k)); });

        /// <summary>Shortest way from the current Euler angles to the end ones, ending exactly on them.</summary>
        static Tweener Euler(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            Make(target, duration, () => {
                Vector3 a = get();
                Vector3 b = new Vector3(a.x + Delta(a.x, end.x), a.y + Delta(a.y, end.y), a.z + Delta(a.z, end.z));
                return k => set(k == 1f ? end : L(a, b, k));
            });

        static float Delta(float from, float to) {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        // Transform
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Float(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Vec(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Float(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Vec(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            Euler(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

        /// <summary>Fast: to the end angles the short way. LocalAxisAdd: turns by endValue about the local axes.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            if (mode == RotateMode.Fast) return Euler(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);
            return Make(t, duration, () => {
                Quaternion a = t.localRotation;
                return k => t.localRotation = a * Quaternion.Euler(endValue.x * k, endValue.y * k, endValue.z * k);
            });
        }

        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true) =>
            ShakeRotation(t, t, duration, strength, vibrato, randomness, fadeOut);

        // Camera
        public static Tweener DOFieldOfView(this Camera c, float endValue, float duration) =>
            Float(c, () => c.fieldOfView, v => c.fieldOfView = v, endValue, duration);

        public static Tweener DOShakePosition(this Camera c, float duration, float strength = 3f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true) {
            Vector3[] pts = ShakePoints(duration, strength, vibrato, randomness, fadeOut);
            Transform t = c.transform;
            return Shake(c, duration, () => {
                Vector3 prev = Vector3.zero;
                return k => {
                    Vector3 o = Offset(pts, k);
                    // Each step adds only the change in offset since the last step, so other
                    // movement of the camera during the shake is kept; DOTween instead sets the
                    // local position to the start position plus the current offset.
                    t.localPosition = t.localPosition + (o - prev);
                    prev = o;
                };
            });
        }

        public static Tweener DOShakeRotation(this Camera c, float duration, float strength = 90f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true) =>
            ShakeRotation(c, c.transform, duration, strength, vibrato, randomness, fadeOut);

        // UI, audio, material
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            Float(g, () => g.alpha, v => g.alpha = v, endValue, duration);

        public static Tweener DOFade(this Image i, float endValue, float duration) =>
            Float(i, () => i.color.a, v => { Color c = i.color; c.a = v; i.color = c; }, endValue, duration);

        public static Tweener DOFade(this AudioSource s, float endValue, float duration) =>
            Float(s, () => s.volume, v => s.volume = v, endValue, duration);

        public static Tweener DOColor(this Image i, Color endValue, float duration) =>
            Col(i, () => i.color, c => i.color = c, endValue, duration);

        public static Tweener DOColor(this Material m, Color endValue, float duration) =>
            Col(m, () => m.color, c => m.color = c, endValue, duration);

        public static Tweener DOFillAmount(this Image i, float endValue, float duration) =>
            Float(i, () => i.fillAmount, v => i.fillAmount = v, endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform r, float endValue, float duration) =>
            Float(r, () => r.anchoredPosition.y, y => { Vector2 p = r.anchoredPosition; p.y = y; r.anchoredPosition = p; }, endValue, duration);

        // Shakes: random offsets, vibrato per second, each turned up to `randomness` degrees from the reverse of the
        // last, fading out if asked; applied as a change on top of whatever else moves the object, and back to zero
        // at the end (or when killed).
        static Tweener Shake(object target, float duration, Func<Action<float>> setup) {
            Tweener tw = Make(target, duration, setup);
            tw.ease = Ease.Linear;
            // When this stub kills a shake, apply(1f) runs and removes the current offset, so the
            // object returns to where it was before the shake. DOTween leaves a killed shake where
            // it stopped unless it is completed.
            tw.restoreOnKill = true;
            return tw;
        }

        static Tweener ShakeRotation(object target, Transform t, float duration, float strength, int vibrato,
            float randomness, bool fadeOut) {
            Vector3[] pts = ShakePoints(duration, strength, vibrato, randomness, fadeOut);
            return Shake(target, duration, () => {
                Quaternion prev = Quaternion.identity;
                return k => {
                    Vector3 o = Offset(pts, k);
                    Quaternion q = Quaternion.Euler(o.x, o.y, o.z);
                    t.localRotation = t.localRotation * new Quaternion(-prev.x, -prev.y, -prev.z, prev.w) * q;
                    prev = q;
                };
            });
        }

        static Vector3[] ShakePoints(float duration, float strength, int vibrato, float randomness, bool fadeOut) {
            int n = Math.Max(2, (int)(vibrato * duration) + 1);
            var pts = new Vector3[n];
            Vector3 dir = RandomDirection();
            for (int i = 0; i < n - 1; i++) {
                float s = fadeOut ? strength * (1f - (float)i / (n - 1)) : strength;
                pts[i] = dir * s;
                Vector3 back = Vector3.zero - dir;
                dir = (Quaternion.AngleAxis(UnityEngine.Random.Range(-randomness, randomness), RandomDirection()) * back).normalized;
            }
            pts[n - 1] = Vector3.zero;
            return pts;
        }

        static Vector3 RandomDirection() {
            while (true) {
                Vector3 v = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                if (v.sqrMagnitude > 0.01f) return v.normalized;
            }
        }

        /// <summary>Offset at fraction k: from zero through each point in turn, zero at the end.</summary>
        static Vector3 Offset(Vector3[] pts, float k) {
            if (k >= 1f) return Vector3.zero;
            float p = k * pts.Length;
            int i = (int)p;
            Vector3 from = i == 0 ? Vector3.zero : pts[i - 1];
            return L(from, pts[i], p - i);
        }
    }
}
