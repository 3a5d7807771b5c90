/*
 * Shows one of two attack tutorials. Each method reveals the hidden RawImage, sets the instruction
 * text and swaps the VideoPlayer clip to match it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI tutorialText;
    [SerializeField] private VideoClip superAttVid;
    [SerializeField] private VideoClip normalAttVid;
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private RawImage rawImage;
    public void Start()
  {
    // The image stays hidden until a tutorial method is first called; nothing in this class hides
    // it again.
    rawImage.enabled = false;
  }
    public void SuperAttTutorial()
    {
    if(!rawImage.enabled)
    {
      rawImage.enabled = true;
    }
    // The text and the clip are replaced together, so the instructions always describe the video
    // assigned in the same call.
    tutorialText.text = "When all 4 fireballs are perfectly overlapping, press <<SPACEBAR>> to reflect super attacks";
        //Update the tutorial video to fit the new tutorial text
        videoPlayer.clip = superAttVid;
    }
    public void NormalAttTutorial()
    {
    if(!rawImage.enabled)
    {
      rawImage.enabled = true;
    }
    tutorialText.text = "When the size of the white circle matches the size of the fireball, press <<ASD JKL>> (corresponding to their positions) to reflect normal attacks";
        //Update the tutorial video to fit the new tutorial text
        videoPlayer.clip = normalAttVid;

    }

}
