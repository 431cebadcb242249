/*
 * Creates an EventSystem with a force-active StandaloneInputModule on Awake when the scene has
 * none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour {



	void Awake() {
		if (!FindObjectOfType<EventSystem>()) {
			GameObject eventSystem = new GameObject("EventSystem");
			eventSystem.AddComponent<EventSystem>();
			eventSystem.AddComponent<StandaloneInputModule>().forceModuleActive = true;
		}
	}
}
