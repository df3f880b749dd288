// Stand-in for SWS (Simple Waypoint System, namespace SWS): a PathManager's waypoints are its children, in order;
// splineMove moves its object from the first waypoint of its pathContainer to the last at speed (units a second)
// and, with sendReachMessage, sends "ReachedEnd" to its object there; WaypointManager.GetPathLength adds up
// the distances between the points.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
		public Vector3[] GetPathPoints(bool local = false)
		{
			var points = new Vector3[transform.childCount];
			for (int i = 0; i < points.Length; i++)
			{
				Transform waypoint = transform.GetChild(i);
				points[i] = local ? waypoint.localPosition : waypoint.position;
			}
			return points;
		}
	}

	public static class WaypointManager
	{
		public static float GetPathLength(Vector3[] waypoints)
		{
			float length = 0f;
			for (int i = 1; i < waypoints.Length; i++) length += Vector3.Distance(waypoints[i - 1], waypoints[i]);
			return length;
		}
	}

	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public float speed = 5f;
		public bool sendReachMessage;

		Vector3[] points;
		int next;
		bool moving, paused;

		public void StartMove()
		{
			points = pathContainer.GetPathPoints();
			if (points.Length == 0) return;
			transform.position = points[0];
			next = 1;
			moving = true;
			paused = false;
		}

		public void Stop() { moving = false; }

		// 0 seconds: until Resume
		public void Pause(float seconds = 0f)
		{
			paused = true;
			if (seconds > 0f) Invoke("Resume", seconds);
		}

		public void Resume() { paused = false; }

		public void ChangeSpeed(float value) { speed = value; }

		void Update()
		{
			if (!moving || paused) return;
			float step = speed * Time.deltaTime;
			while (next < points.Length)
			{
				Vector3 position = transform.position;
				float distance = Vector3.Distance(position, points[next]);
				if (distance > step)
				{
					transform.position = position + (points[next] - position) * (step / distance);
					return;
				}
				transform.position = points[next++];
				step -= distance;
			}
			moving = false;
			if (sendReachMessage) SendMessage("ReachedEnd", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
