// Stand-in for Vuforia's image target: no camera and no recognition. The host plays the camera by
// calling CameraReports with a new status, which every registered handler receives with the previous one.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		private Status status = Status.NOT_FOUND;

		public string TrackableName { get; set; }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

		public void CameraReports(Status newStatus)
		{
			Status previousStatus = status;
			status = newStatus;
			foreach (ITrackableEventHandler handler in handlers.ToArray()) handler.OnTrackableStateChanged(previousStatus, newStatus);
		}
	}
}
