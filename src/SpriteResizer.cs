/*
 * Rescales a list of EZ GUI sprites once at start, based on the chosen TargetDevice and the exact
 * screen resolution. Start matches Screen.width and Screen.height against fixed sizes for each
 * device type and calls one of four methods. Each method changes every sprite's width and height
 * in place. Any size not listed leaves the sprites untouched.
 */
using UnityEngine;

public class SpriteResizer : MonoBehaviour {
  private const int IPAD_WIDTH = 1024;
  private const int IPAD_HEIGHT = 768;


  private const int ANDROID_PHONE_WIDTH1 = 800;
  private const int ANDROID_PHONE_HEIGHT1 = 480;
  private const int ANDROID_PHONE_WIDTH2 = 854;
  private const int ANDROID_PHONE_HEIGHT2 = 480;

  private const int ANDROID_PHONE_WIDTH4 = 960;
  private const int ANDROID_PHONE_HEIGHT4 = 540;

  private const int ANDROID_PHONE_WIDTH3 = 1280;
  private const int ANDROID_PHONE_HEIGHT3_1 = 800; //for some resolutions Screen.GetResolution(0) is 1280,752
  private const int ANDROID_PHONE_HEIGHT3_2 = 752;

  private const int IPAD3_WIDTH = 2048;
  private const int IPAD3_HEIGHT = 1536;

  private const int PC_WIDTH1 = 640;
  private const int PC_HEIGHT1 = 480;

  private const int PC_WIDTH2 = 800;
  private const int PC_HEIGHT2 = 600;

  private const int PC_WIDTH3 = 1280;
  private const int PC_HEIGHT3 = 720;

  private const int PC_WIDTH4 = 1344;
  private const int PC_HEIGHT4 = 756;

  private const int PC_WIDTH5 = 1280;
  private const int PC_HEIGHT5 = 1024;

  private const int PC_WIDTH6 = 1600;
  private const int PC_HEIGHT6 = 900;

  private const int PC_WIDTH7 = 1680;
  private const int PC_HEIGHT7 = 1050;

  private const int PC_WIDTH8 = 1920;
  private const int PC_HEIGHT8 = 1080;

  /// <summary>
  /// Sizes are changed in place, so each sprite is scaled once per Start; a sprite listed twice is
  /// scaled twice.
  /// </summary>
  public SpriteRoot[] Sprites;
  public DeviceType TargetDevice;
  public int BaseHeight = 1024;

  void Start() {
    switch(TargetDevice) {
      // An iPad that is neither 1024x768 nor 2048x1536 keeps its sprite sizes.
      case DeviceType.iPad:
        if(Screen.width==IPAD_WIDTH && Screen.height==IPAD_HEIGHT) {
          SizeSprites();
        }
        else if(Screen.width==IPAD3_WIDTH && Screen.height==IPAD3_HEIGHT) {
           SizeSpritesForIPAD3();
        }
        break;
      
      case DeviceType.AndroidPhone: //default - Android Phone
        if((Screen.width==ANDROID_PHONE_WIDTH1 && Screen.height==ANDROID_PHONE_HEIGHT1) ||
           (Screen.width==ANDROID_PHONE_WIDTH2 && Screen.height==ANDROID_PHONE_HEIGHT2) ||
           (Screen.width==ANDROID_PHONE_WIDTH4 && Screen.height==ANDROID_PHONE_HEIGHT4)) {
           SizeSprites();
         }
        break;

      case DeviceType.AndroidTablet: //default - Android Tablet 7"
        if((Screen.width==ANDROID_PHONE_WIDTH3 && Screen.height==ANDROID_PHONE_HEIGHT3_1) ||
          (Screen.width==ANDROID_PHONE_WIDTH3 && Screen.height==ANDROID_PHONE_HEIGHT3_2)) {
          SizeSprites();
        }
        break;

      // Only 640x480 and 800x600 get their own methods; the wide PC sizes all use SizeSprites.
      case DeviceType.PC:
        if(Screen.width==PC_WIDTH1 && Screen.height==PC_HEIGHT1) {
          SizeSpritesForPCLowResolution();
        }
        else if(Screen.width==PC_WIDTH2 && Screen.height==PC_HEIGHT2) {
          SizeSpritesForPCResolution();
        }
        else if((Screen.width==PC_WIDTH3 && Screen.height==PC_HEIGHT3) || 
                (Screen.width==PC_WIDTH4 && Screen.height==PC_HEIGHT4) || 
                (Screen.width==PC_WIDTH5 && Screen.height==PC_HEIGHT5) ||
                (Screen.width==PC_WIDTH6 && Screen.height==PC_HEIGHT6) ||
                (Screen.width==PC_WIDTH7 && Screen.height==PC_HEIGHT7) ||
                (Screen.width==PC_WIDTH8 && Screen.height==PC_HEIGHT8)) {
          SizeSprites();
        }
        break;
    }
  }

  void Update() {
  }

  /// <summary>
  /// Adding the same height-based factor gives size * height/640, so at 480 tall the sprites shrink
  /// to 75%.
  /// </summary>
  private void SizeSpritesForPCLowResolution() {
    float scaleFactor = (Screen.height/640f)-1;

    foreach(SpriteRoot sprite in Sprites) {
      sprite.width += sprite.width*scaleFactor;
      sprite.height += sprite.height*scaleFactor;
    }
  }

  /// <summary>
  /// Each side becomes size * (2 - height/640). At 768 tall the factor is 0.2 and sprites shrink to
  /// 80%. At 480 it is -0.25, so subtracting a negative grows them to 125%. At 1080 they end at
  /// 31.25%.
  /// </summary>
  private void SizeSprites() {
    // This is the small-screen scale factor - currently using the 3.2" iPhone size.
    // It will stay the same for all screens below this resolution.
    float scaleFactor = (Screen.height/640f)-1;

    foreach(SpriteRoot sprite in Sprites) {
      sprite.width -= sprite.width*scaleFactor;
      sprite.height -= sprite.height*scaleFactor;
    }
  }

  /// <summary>
  /// Width and height scale separately, width against 960 and height against 640; at 800x600 that
  /// gives about 83.3% and 93.75%.
  /// </summary>
  private void SizeSpritesForPCResolution() {
    float scaleFactor = (Screen.width/960f)-1;
    float scaleHeightFactor = (Screen.height/640f)-1;

    foreach(SpriteRoot sprite in Sprites) {
      sprite.width += sprite.width*scaleFactor;
      sprite.height += sprite.height*scaleHeightFactor;
    }
  }

  /// <summary>
  /// A fixed factor shrinks sprites to about 80%, the same result SizeSprites gives on a
  /// 768-pixel-tall screen.
  /// </summary>
  private void SizeSpritesForIPAD3() {
    float scaleFactor = 0.20000005f;

    foreach(SpriteRoot sprite in Sprites) {
      sprite.width -= sprite.width*scaleFactor;
      sprite.height -= sprite.height*scaleFactor;
    }
  }
}
