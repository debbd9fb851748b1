// Stand-ins for the bought asset packages (vehicle physics and camera, waypoint mover, minimap,
// radar): plain components holding the members that the scene scripts set; they do nothing else.
using UnityEngine;

namespace EVP
{
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target, targetFixedPosition;
		public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();

		public class SmoothFollowSettings
		{
			public float distance, height, rotationDamping;
			public bool followVelocity;
		}
	}
}

public class VehicleControl : MonoBehaviour { }
public class VehicleGUI : MonoBehaviour { }
public class hoMove : MonoBehaviour { }
public class MapMarker : MonoBehaviour { }

public class MapCanvasController : MonoBehaviour
{
	public Transform playerTransform;
}

public class RadarSystem : MonoBehaviour
{
	public GameObject Player;
}
