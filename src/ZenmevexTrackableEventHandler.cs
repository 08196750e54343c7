/*
 * Reacts to Vuforia tracking changes on an image target. When the target is found, it enables
 * child renderers and colliders, creates one copy of the animation prefab under the target, hides
 * the scan panel, shows the listed objects and switches the UI language. When the target is lost,
 * it reverses each of these steps and destroys the copy.
 */
using UnityEngine;
using Vuforia;

public class ZenmevexTrackableEventHandler : MonoBehaviour,
ITrackableEventHandler
{
    public GameObject prefabZenmevexAnimationVideo;
    public GameObject goPanelScan;

    public Texture2D textureAffiche;

    public GameObject[] allGoToActivateOnFoundAndDesactivateOnLost;

    /// <summary>
    /// This language is applied each time this target is found.
    /// </summary>
    public LanguageManager.ZenmevexLanguages languageOfImageTarget;

    #region PRIVATE_MEMBER_VARIABLES

    private TrackableBehaviour mTrackableBehaviour;
    private GameObject _goZenmevexAnimationVideo;

    #endregion // PRIVATE_MEMBER_VARIABLES

    #region UNTIY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Events arrive only if a TrackableBehaviour sits on this same GameObject.
    /// </summary>
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Set while the application is paused, so a found event then starts nothing.
    /// </summary>
    private bool _pausingApplication;
    void OnApplicationPause(bool pause)
    {
        _pausingApplication = pause;
    }

    #region PUBLIC_METHODS
    /// <summary>
    /// DETECTED, TRACKED and EXTENDED_TRACKED count as found, and any other status counts as lost.
    /// Found events are ignored while paused, but lost events always run.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {

            if (!_pausingApplication)
            {
                OnTrackingFound();
            }
        }
        else
        {
            OnTrackingLost(); 
        }

    }
    #endregion // PUBLIC_METHODS



    #region PRIVATE_METHODS

    void OnTrackingFound()
    {
        // Passing true includes inactive children, so objects under inactive parents are prepared
        // as well.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }


        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        // The null check keeps a single copy, so consecutive found statuses such as DETECTED then
        // TRACKED do not spawn duplicates.
        if (_goZenmevexAnimationVideo == null)
        {
            _goZenmevexAnimationVideo = Instantiate(prefabZenmevexAnimationVideo);
            // Passing false keeps the prefab's local pose relative to the target, so it follows
            // the tracked image.
            _goZenmevexAnimationVideo.transform.SetParent(transform, false);
            _goZenmevexAnimationVideo.SetActive(true);
        }

        goPanelScan.SetActive(false);

        foreach (GameObject go in allGoToActivateOnFoundAndDesactivateOnLost)
        {
            go.SetActive(true);
        }

        LanguageManager.instance.LoadLanguage(languageOfImageTarget);
    }


    void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        if (_goZenmevexAnimationVideo != null)
        {
            // Clearing the reference right away means the next found event builds a fresh copy, so
            // its animation starts over.
            Destroy(_goZenmevexAnimationVideo);
            _goZenmevexAnimationVideo = null;
        }

        goPanelScan.SetActive(true);

        foreach (GameObject go in allGoToActivateOnFoundAndDesactivateOnLost)
        {
            go.SetActive(false);
        }
    }

    #endregion // PRIVATE_METHODS

}
