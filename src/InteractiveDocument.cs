/*
 * Opens a full-screen document when the player interacts and closes it on DocumentEnd.
 * PlayInteractive passes one sprite, every sprite, or the text plus one sprite to DocumentsView
 * according to documentType, then disables the player controller and starts a local fade.
 * EnabledView waits for the fade, shows the canvas and then plays the view's start animation.
 * DocumentEnd fades again, and DisabledView hides the view, deactivates this object and gives
 * control back to the player.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InteractiveDocument : MonoBehaviour, IInteractive
{

	public GlobalValues.TypeOfDocument typeOfDcoument;
	[SerializeField] private TypeOfViewDocument documentType;
	[SerializeField] private InteractionIcon UI_interactionIcon;
	[SerializeField] private GameObject documentCanvas;
	private DocumentsView documentView;
	private Patobox3DController patoboxController;
	/// <summary>
	/// Set false on first use and never set back in this class, so each document opens once.
	/// </summary>
	private bool canPress;
	public string text;
	public Sprite[] bigImage;
	
	void Start ()
	{
		documentView = documentCanvas.GetComponent<DocumentsView>();
		canPress = true;
	}

	#region IInteractive
	public void PlayInteractive(Patobox3DController _patobox)
	{
		if (canPress)
		{
			canPress = false;
			patoboxController = _patobox;

			switch (documentType)
			{
				case TypeOfViewDocument.Simple:
					{
						// Simple and Text read bigImage[0], so they need at least one sprite.
						documentView.SetViewData(this, bigImage[0]);
					}
					break;

				case TypeOfViewDocument.Complex:
					{
						documentView.SetViewData(this, bigImage);
					}
					break;
				case TypeOfViewDocument.Text:
					{
						documentView.SetViewData(this, text, bigImage[0]);
					}
					break;
			}
			// _patobox must be non-null here; the same controller is re-enabled when the document
			// closes.
			_patobox.enabled = false;
			LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
			StartCoroutine(EnabledView());
		}
	}

	public void InteractMsg(bool _value, Patobox3DController _patobox)
	{
		if (_value)
		{
			if (!UI_interactionIcon.gameObject.activeSelf)
			{
				UI_interactionIcon.SetIcon(GlobalValues.TypeOfInteractive.Document);
				UI_interactionIcon.gameObject.SetActive(true);
			}
		}
		else
		{
			if (UI_interactionIcon.gameObject.activeSelf)
			{
				UI_interactionIcon.gameObject.SetActive(false);
			}
		}
	}
	public void InteractionEnd()
	{

	}
	#endregion
	
	public void DocumentEnd()
	{
		print("Document end");

		LoadingManager.Instance.Load(LoadingManager.LoadingType.LocalFade);
		StartCoroutine(DisabledView());
	}

	IEnumerator DisabledView()
	{
		// Lets a frame pass after Load before isAnimating is polled.
		yield return new WaitForEndOfFrame();
		while (LoadingManager.Instance.isAnimating)
		{

			yield return null;
		}
		
		documentView.ReturnImagesPoisition();
		documentView.enabled = false;
		documentCanvas.SetActive(false);
		UI_interactionIcon.gameObject.SetActive(false);
		gameObject.SetActive(false);
		// This must run before patoboxController is set to null below.
		patoboxController.enabled = true;
		documentView.isAnimating = false;
		patoboxController.interactiveTouching = null;
		patoboxController = null;

		while (LoadingManager.Instance.isLoading)
		{

			yield return null;
		}
	}
	IEnumerator EnabledView()
	{
		yield return new WaitForEndOfFrame();

		while (LoadingManager.Instance.isAnimating)
		{

			yield return null;
		}

		documentView.enabled = true;
		documentCanvas.SetActive(true);
		// The canvas is shown half a second before the start animation, which also waits for
		// loading to finish.
		yield return new WaitForSeconds(0.5f);

		while (LoadingManager.Instance.isLoading)
		{

			yield return null;
		}
		documentView.PlayAnimatorStart();
	}


	private enum TypeOfViewDocument
	{
		Simple,
		Complex,
		Text
	}
}
