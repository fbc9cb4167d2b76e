/*
 * Minimal alert layer that shows on popup and hides with a click sound when closed or when the
 * layer is ended.
 */
using UnityEngine;

public class PopupAlert : Layer {


  public PopupAlert()
  {

  }

  public override void onEndLayer()
  {
    onClose();
  }

  public void popup()
  {
    gameObject.SetActive(true);
  }

  public void onClose()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    gameObject.SetActive(false);
  }
}
