/*
 * Loading screen that shows a title image loaded from raw bytes and sizes it to the device's
 * aspect ratio. The "RemoveTittleScreen" message restores the original sprite, frees the texture
 * and hides the version label. The listener then removes itself, so the message is handled once.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : GameScreen {
	public Image tittleImg;
	public GameObject loading;
	public Text version;

	private Texture2D texTittle;
	private Sprite _originalSprite;

	public override void Init ()
	{
		base.Init();
		_originalSprite = tittleImg.sprite;
		version.text = "1.3.1";
		version.enabled = true;
		loading.SetActive (true);
		LoadImage ("ShareImages/TittleScreen");
		Messenger.AddListener("RemoveTittleScreen", RemoveTextureTittleScreen);

		var maxWidth = Screen.width;
		var maxHeight =  Screen.height;

		var innerHeight = 720;
        var innerWidth = 1280;

        // The 1280x720 design size is widened or heightened to match the device. Example: a
        // 2400x1080 screen has ratio 2.22, above 1.78, so the width becomes floor(720 × 2.22) =
        // 1600. A 1024x768 screen has ratio 1.33, so the height becomes floor(1280 / 1.33) = 960.
        float screenRatio = innerWidth / (float)innerHeight;
        float deviceRatio = maxWidth / (float)maxHeight;

        int calculatedWidth = innerWidth;
        int calculatedHeight = innerHeight;
        if (screenRatio < deviceRatio) {
            calculatedWidth = Mathf.FloorToInt(innerHeight * deviceRatio);
        } else if (screenRatio > deviceRatio) {
            calculatedHeight = Mathf.FloorToInt(innerWidth / deviceRatio);
        }

		var rt = tittleImg.transform as RectTransform;
        if(rt != null)
			rt.sizeDelta = new Vector2(calculatedWidth, calculatedHeight);
	}

	private void LoadImage(string path)
	{
		Rect rectTex = new Rect (new Vector2 (0, 0), new Vector2 (1363f, 768f));
		Vector2 pivatPoint = new Vector2 (0.5f, 0.5f);
		TextAsset imageAsset = Resources.Load<TextAsset> (path);

		// Any earlier texture is destroyed before a new one is created, so repeated loads do not
		// keep old textures alive.
		if (texTittle != null) {
			Destroy (texTittle);
			texTittle = null;
		}

		texTittle = new Texture2D ((int)rectTex.width, (int)rectTex.height, TextureFormat.RGB24, false);
		texTittle.LoadImage (imageAsset.bytes);
		// The sprite rect is fixed at 1363x768, so the decoded image must be at least that size.
		tittleImg.sprite = Sprite.Create (texTittle, rectTex, pivatPoint);
	}

	void RemoveTextureTittleScreen()
	{
		tittleImg.sprite = _originalSprite;
		tittleImg.color = Color.black;
		Destroy (texTittle);
		texTittle = null;
		version.enabled = false;
		Messenger.RemoveListener("RemoveTittleScreen", RemoveTextureTittleScreen);
	}
}
