/*
 * Shows the best-distance result after a run with a hero picture, and lets the player continue to
 * the retry screen or share the score. Init prepares the sprite rect, stores the static instance
 * used by BeginFadeBack and subscribes to the share-completion event. Each show loads the current
 * hero's share image from Resources into a new texture, and each close destroys it. Sharing
 * attaches the image bytes when they are loaded and sends text only otherwise.
 */
using GarsaVel;
using Localization;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BestResultScreen : GameScreen
{
    /// <summary>
    /// Length of the background fade in seconds; FadeBack divides the elapsed time by it to get a
    /// 0–1 progress.
    /// </summary>
    private const float TimeFadeToBackground = 0.5f;

    public Image heroImage;

    public Text scoreBest;

    public HeroesCollection heroesCollection;

    public Shop.Shop shop;

    public GameObject textNewScore;
    public GameObject textTopScore;

    private Rect rectTex;
    private Vector2 pivot;
    private Texture2D texHero;

    private TextAsset bindata;

    /// <summary>
    /// True shows the top-score label and hides the new-score label; false does the reverse.
    /// </summary>
    public static bool isTopScore;

	/// <summary>
	/// Set in Init, so BeginFadeBack fails until Init has run.
	/// </summary>
	private static BestResultScreen instance;
	[SerializeField]
	private Image backImg;

	/// <summary>
	/// Working copy of the background color; only its alpha is animated, while RGB keeps the scene
	/// value.
	/// </summary>
	private Color backColor;
	/// <summary>
	/// Alpha captured in Init, which the fade ends on.
	/// </summary>
	private float alphaBackColor;

	public static void BeginFadeBack()
	{
		instance.StartFadeBack();
	}

	public void StartFadeBack()
	{
		StartCoroutine(FadeBack());
	}

	/// <summary>
	/// Fades the background from transparent to its scene alpha. It uses scaled Time.deltaTime, so
	/// the fade only advances while Time.timeScale is above zero.
	/// </summary>
	private IEnumerator FadeBack()
	{
		backColor.a = 0;
		backImg.color = backColor;

		for (float timer = 0; timer <= TimeFadeToBackground; timer += Time.deltaTime)
		{
			backColor.a = alphaBackColor * Utils.Easing.EaseIn(timer / TimeFadeToBackground, Utils.EasingType.Linear);
			backImg.color = backColor;

			yield return null;
		}

		// The last frame inside the loop usually stops short of full progress, so the exact target
		// alpha is applied here.
		backColor.a = alphaBackColor;
		backImg.color = backColor;
	}

    public override void Init()
    {
        base.Init();
        // Every hero sprite uses this 1024×1024 rect, so the image loaded in WhenShowScreen must
        // cover at least that area.
        rectTex = new Rect(new Vector2(0, 0), new Vector2(1024, 1024));
        pivot = new Vector2(.5f, .5f);

        CZShareMonoBehaviour.ActivityWasCompleted += OnActivityWasCompleted;

		instance = this;
		backColor = backImg.color;
		alphaBackColor = backImg.color.a;
    }

    /// <summary>
    /// The event is static and fires whether or not this screen is visible, so the screen only
    /// moves on while it is active.
    /// </summary>
    void OnActivityWasCompleted(string txt)
    {
        if (gameObject.activeInHierarchy)
            OpenNextScreen();
    }

    void OnDestroy()
    {
        // Unsubscribes from the static event so it no longer holds a handler on a destroyed
        // screen.
        CZShareMonoBehaviour.ActivityWasCompleted -= OnActivityWasCompleted;
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();

        textNewScore.SetActive(!isTopScore);
        textTopScore.SetActive(isTopScore);

        scoreBest.text = SimpleSingelton<SaveDataFile>.Instance.Data.BestDistance.ToString().Decorate();

        // The hero index is used as the resource name; bindata stays set while the screen is open
        // so that Share can send its bytes.
        bindata = Resources.Load<TextAsset>("ShareImages/" + heroesCollection.IndexHero);
        texHero = new Texture2D((int)rectTex.width, (int)rectTex.height, TextureFormat.PVRTC_RGB4, false);
        // LoadImage replaces the texture's size and format with those of the decoded image.
        texHero.LoadImage(bindata.bytes);
        heroImage.sprite = Sprite.Create(texHero, rectTex, pivot);
    }

    public override void WhenCloseScreen()
    {
        base.WhenCloseScreen();

        bindata = null;
        heroImage.sprite = null;
        // Runtime textures are freed only by Destroy; without this step, each show would leave one
        // texture behind.
        Destroy(texHero);
        texHero = null;
    }

    public void onOk()
    {
        OpenNextScreen();
    }

    public void onShare()
    {
        Share();
    }

    void OpenNextScreen()
    {
        Messenger.Broadcast("CloseAllScreen");
        Messenger.Broadcast("ShowScreen", ScreensUI.RetryScreen);
    }

    public void onShareFromRetry()
    {
        // On this path, called from the retry screen, WhenShowScreen may not have loaded the
        // image. The bytes are loaded just for this share and released afterwards.
        bindata = Resources.Load<TextAsset>("ShareImages/" + heroesCollection.IndexHero);
        Share();
        bindata = null;
    }

    void Share()
    {
        // The localized template receives the best distance as {0}.
        string _shareText = string.Format("share_text".Translate(), SimpleSingelton<SaveDataFile>.Instance.Data.BestDistance);
        if (bindata != null)
        {
            CZShare.ShareWithBytes(_shareText, bindata.bytes, "https://play.google.com/store/apps/details?id=com.mivevia.madaces");
        }
        else
        {
            CZShare.Share(_shareText, null, "https://play.google.com/store/apps/details?id=com.mivevia.madaces");
        }
    }
}
