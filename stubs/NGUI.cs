// Stand-in for the NGUI user interface library: widgets keep their values, tweens and springs move
// objects over the host's frames, and UICamera finds what a touch is over. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
	public float fillAmount = 1;
}

public class UISlider : MonoBehaviour {
	public float sliderValue = 1;
	public int numberOfSteps;
}

public class UIPanel : MonoBehaviour { }

public class EventDelegate {
	public delegate void Callback();
	readonly Callback callback;
	EventDelegate(Callback callback) { this.callback = callback; }

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }
	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate d in list.ToArray()) d.callback();
	}
}

/// <summary>Moves the object's local position to the target over the duration, then runs onFinished.</summary>
public class TweenPosition : MonoBehaviour {
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	Vector3 from, to;
	float duration, elapsed;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition t = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		t.from = go.transform.localPosition;
		t.to = pos;
		t.duration = duration;
		t.elapsed = 0;
		t.enabled = true;
		return t;
	}

	void Update() {
		elapsed += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(from, to, duration > 0 ? elapsed / duration : 1);
		if (elapsed >= duration) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

/// <summary>Eases the object's local position toward the target, faster with a higher strength.</summary>
public class SpringPanel : MonoBehaviour {
	public Vector3 target;
	public float strength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update() {
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, strength * Time.deltaTime);
		if (Vector3.Distance(transform.localPosition, target) < 0.01f) {
			transform.localPosition = target;
			enabled = false;
		}
	}
}

/// <summary>Centres a child of a scrolled panel; the host calls CenterOn when a swipe ends.</summary>
public class UICenterOnChild : MonoBehaviour {
	public delegate void OnFinished();
	public OnFinished onFinished;
	public GameObject centeredObject;

	public void CenterOn(Transform target) {
		centeredObject = target.gameObject;
		onFinished?.Invoke();
	}
}

public class UICamera : MonoBehaviour {
	public class MouseOrTouch {
		public GameObject current;
		public Vector2 pos;
	}

	public static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	/// <summary>Hits the active object whose box collider holds the point (x and y).</summary>
	public static bool Raycast(Vector3 inPos, out RaycastHit hit) {
		BoxCollider box = Host.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<BoxCollider>())
			.FirstOrDefault(b => b != null && b.enabled && holds(b, inPos));
		hit = new RaycastHit { point = inPos, collider = box };
		return box != null;
	}

	static bool holds(BoxCollider b, Vector3 p) {
		Vector3 c = b.transform.position + b.center;
		Vector3 s = b.transform.localScale;
		return Mathf.Abs(p.x - c.x) <= b.size.x * s.x / 2 && Mathf.Abs(p.y - c.y) <= b.size.y * s.y / 2;
	}
}
