/*
 * Binds a UI slider to either music or sound-effect volume. Awake shows the stored volume scaled
 * by 100, and Start hooks slider changes to the matching AudioManager setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSetValue : MonoBehaviour {
    public enum type { Volume, Soundeffect }

    public type slider;
    public Slider s;


    /// <summary>
    /// The value is set here, before Start adds the listener, so this first value does not call
    /// back into AudioManager.
    /// </summary>
    private void Awake() {
        switch (slider) {
            case type.Volume: s.value = AudioManager.musicVolume * 100f; break;
            case type.Soundeffect: s.value = AudioManager.soundEffectVolume * 100f; break;
        }
    }

    public void Start() {
        s.onValueChanged.AddListener(delegate {
            ValueChangeCheck();
        });
    }

    public void ValueChangeCheck() {
        switch (slider) {
            case type.Volume: AudioManager.Instance.SetVolume(s.value); break;
            case type.Soundeffect: AudioManager.Instance.SetSoundeffectVolume(s.value); break;
        }
    }
}
