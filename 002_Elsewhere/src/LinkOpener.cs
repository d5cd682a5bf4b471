/*
 * Turns a UI element into a link button: a click opens one of three serialized URLs chosen by
 * clickTarget, and pointer enter, press, release and exit tint the Image on the same object. The
 * three Open methods are public, so they can also be wired to other events directly. Without an
 * Image the tinting is skipped but clicks still open links.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class LinkOpener : MonoBehaviour,
    IPointerClickHandler,
    IPointerEnterHandler,
    IPointerExitHandler,
    IPointerDownHandler,
    IPointerUpHandler
{
    [SerializeField] private string snsURL = "https://x.com/ExampleTeam";
    [SerializeField] private string surveyURL = "https://forms.gle/ExampleSurveyForm";
    [SerializeField] private string steamURL = "https://store.steampowered.com/app/0000000/ExampleGame";
    /// <summary>
    /// None makes clicks do nothing, leaving only the public Open methods.
    /// </summary>
    [SerializeField] private LinkTarget clickTarget = LinkTarget.None;
    [SerializeField] private Color normalColor = new Color(1f, 1f, 1f, 0.001f);
    [SerializeField] private Color hoverColor = new Color(0.4f, 0.4f, 0.4f, 0.5f);
    [SerializeField] private Color pressedColor = new Color(0.55f, 0.55f, 0.55f, 0.3f);

    private Image _image;

    public enum LinkTarget { None, SNS, Survey, SteamStore }

    private void Awake()
    {
        _image = GetComponent<Image>();
        if (_image == null) return;
        _image.color = normalColor;
        // raycastTarget must be on for the Image to receive the pointer events below.
        _image.raycastTarget = true;
    }

    private void OpenURL(string url)
    {
            // A null, empty or whitespace URL throws instead of opening nothing.
            if (string.IsNullOrWhiteSpace(url))
                throw new InvalidOperationException($"LinkOpener URL is empty on {name}.");
            Application.OpenURL(url);
    }

    public void OpenSNS() => OpenURL(snsURL);
    public void OpenSurvey() => OpenURL(surveyURL);
    public void OpenSteamStore() => OpenURL(steamURL);

    public void OnPointerClick(PointerEventData eventData)
    {
        switch (clickTarget)
        {
            case LinkTarget.SNS:      OpenSNS();      break;
            case LinkTarget.Survey:   OpenSurvey();   break;
            case LinkTarget.SteamStore: OpenSteamStore(); break;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_image != null) _image.color = hoverColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_image != null) _image.color = normalColor;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_image != null) _image.color = pressedColor;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Release goes back to the hover colour; only OnPointerExit restores the normal colour.
        if (_image != null) _image.color = hoverColor;
    }
}
