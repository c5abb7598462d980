/*
 * Slides the "Container" panel horizontally toward a target x held in shared static fields. Start
 * finds the container and sets the target to its current x, so it stays still until other code
 * changes lerp_Distance.
 */
using UnityEngine;

public class GENERATOR_PANELS : MonoBehaviour {
    public static float speed = 10.0f;
    public static float next_distance = -1400.0f;
    public static float back_distance = 1400.0f;
    public static GameObject panel_Container;
    public static float lerp_Distance;
    // Use this for initialization
    void Start () {
        panel_Container = GameObject.Find("Container");
        lerp_Distance = panel_Container.GetComponent<RectTransform>().localPosition.x;
    }
	
	// Update is called once per frame
	void Update () {
        // Each frame moves speed × deltaTime of the remaining distance. At 60 fps with speed 10,
        // that is about a sixth of the gap per frame.
        panel_Container.GetComponent<RectTransform>().localPosition = Vector3.Lerp(panel_Container.GetComponent<RectTransform>().localPosition, new Vector2(lerp_Distance, 0.0f), speed * Time.deltaTime);
	}
}
