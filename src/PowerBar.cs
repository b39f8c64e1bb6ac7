/*
 * Fill bar with a set of buttons. Value drives the first child's Image fill, clamped to 0..1, and
 * scales the image from 1x up to 1.35x as it fills. Awake binds the children by index, so the
 * hierarchy must keep this order: fill image, start, reset, done, tap-hold. The remaining methods
 * switch which of those objects are visible.
 */
using UnityEngine;
using UnityEngine.UI;
public class PowerBar : MonoBehaviour
{
    public float Value
    {
        get { return _image.fillAmount; }
        set
        {
            _image.fillAmount = Mathf.Clamp01(value);
            // The scale is taken from the clamped fill, so out-of-range input cannot overshoot.
            // For example, Value 0.5 gives 1 + 0.35 × 0.5 = 1.175.
            _image.transform.localScale = Vector3.one * Mathf.Lerp(1f, _scale, this.Value);
        }
    }

    private Image _image;
    private float _scale = 1.35f;
    GameObject Start;
    GameObject Reset;
    GameObject Done;
    GameObject TapHold;

    void Awake()
    {
        _image = transform.GetChild(0).GetComponent<Image>();
        // The fill image must be bound before Value is set, because the setter writes through
        // _image.
        Value = 0f;

        Start = transform.GetChild(1).gameObject;
        Reset = transform.GetChild(2).gameObject;
        Done = transform.GetChild(3).gameObject;
        TapHold = transform.GetChild(4).gameObject;
    }

    public void HideStart()
    {
        this.Start.SetActive(false);
        this.HideTapHold();
        this.Reset.SetActive(true);
        this.Done.SetActive(false);
    }

    /// <summary>
    /// Leaves the same visibility as DoneProp: start and tap-hold shown, reset and done hidden.
    /// </summary>
    public void HideReset()
    {
        this.Start.SetActive(true);
        this.TapHold.SetActive(true);
        this.Reset.SetActive(false);
        this.Done.SetActive(false);
    }

    public void StartProp()
    {
        HideTapHold();
        Start.SetActive(false);
        Reset.SetActive(false);
        Done.SetActive(true);
    }

    public void DoneProp()
    {
        this.Start.SetActive(true);
        this.TapHold.SetActive(true);
        this.Reset.SetActive(false);
        this.Done.SetActive(false);
    }

    public void HideTapHold()
    {
        TapHold.SetActive(false);
    }
}
