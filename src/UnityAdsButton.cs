/*
 * The base for the rewarded-video buttons. It caches the Button in Start, which subclasses reach
 * through base.Start. Its private completion, skip and failure handlers pass on to the abstract
 * methods that each subclass fills in.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Unity adds a Button along with this component, so GetComponent in Start finds one.
/// </summary>
[RequireComponent(typeof(Button))]
public abstract class UnityAdsButton : MonoBehaviour {
	[HideInInspector]
    public string text;
	protected Button m_Button;
    public string zoneId = "video";

    public virtual void Start() {
        m_Button = GetComponent<Button>();
    }

    /// <summary>
    /// Called each frame by subclasses. Once a Button is cached, an empty zoneId becomes null;
    /// otherwise nothing happens.
    /// </summary>
    protected void UpdateUnityAds() {
        if (m_Button && String.IsNullOrEmpty(zoneId)) {
            zoneId = null;
        }
    }

    private void ShowAdPlacement() {
    }

    private void VideoComplete() {
        ShowVideoEffect();
    }

    private void VideoSkip() {
        ShowVideoSkip();
    }

    private void VideoFailed() {
        ShowVideoFailed();
    }

    public abstract void ShowVideoEffect();

    public abstract void ShowVideoSkip();

    public abstract void ShowVideoFailed();
}
