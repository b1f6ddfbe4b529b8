/*
 * A modal popup that shows a localized message with accept and cancel buttons, or a daily-gift
 * variant. Both ShowPopup overloads set the text, the button layout, the background scale, the
 * callbacks and the renderer materials, then enable the GUI and input. The day overload fills in
 * reward counts and sets _dailyGift. Because of that flag, the first button press switches to a
 * come-back view with a strip of day icons instead of closing. In the normal mode, a button runs
 * its callback, hides the popup and tells GuiManager. Escape presses cancel if that button is
 * visible, otherwise accept.
 */
using UnityEngine;
using System;

public class GUIPopup : GuiBehaviour
{
#region Components
		[SerializeField]
		private MultilanguageTextMesh textMesh;
		[SerializeField]
		private GameObject acceptButton;
		[SerializeField]
		private GameObject cancelButton;
		[SerializeField]
		private GameObject closeButton;
		[SerializeField]
		private Material iconMaterial;
		[SerializeField]
		private Transform backgroundTransform;

		[Header("ButonPos")]
		[SerializeField]
		private Transform singleButtonPos;
		[SerializeField]
		private Transform leftButtonPos;
		[SerializeField]
		private Transform rightButtonPos;
		[SerializeField]
		private Transform giftsButtonPos;
		[Header("TextPos")]
		[SerializeField]
		private Transform normalTextPos;
		[SerializeField]
		private Transform titleTextPos;
		[SerializeField]
		private Transform ComeBackPos;
		[Header("Daily Gift")]

		[SerializeField]
		private GameObject GiftMedkit;
		[SerializeField]
		private GameObject GiftPulse;
		[SerializeField]
		private GameObject GiftMoney;
		[SerializeField]
		private GameObject GiftList;

		[SerializeField]
		private GameObject[] Gifts;
		[SerializeField]
		private Sprite[] GiftStatus;
		[SerializeField]
		private TextMesh[] DayText;
		[SerializeField]
		private TextMesh _moneyTextMesh;
		[SerializeField]
		private TextMesh _medKitsMesh;
		[SerializeField]
		private TextMesh _pulsesMesh;

		private int _day;
		/// <summary>
		/// This is true from a day ShowPopup until the first button press, and it sends both
		/// buttons to ShowComeBack.
		/// </summary>
		private bool _dailyGift=false;

		/// <summary>
		/// Each ShowPopup replaces these callbacks; either may be null.
		/// </summary>
		private Action acceptCallback;
		private Action cancelCallback;	
#endregion	
#region Public Methods

		public void ShowPopup(string messageID, bool showCancel=true, System.Action acceptCallback=null, System.Action cancelCallback=null, float scale=2f)
		{
		

			textMesh.stringID = messageID;
			textMesh.UpdateText();
		
			textMesh.gameObject.transform.position=normalTextPos.position;

			// Gift state and gift objects are reset so a previous daily-gift show leaves nothing
			// visible.
			_dailyGift = false;
			GiftMedkit.SetActive(false);
			GiftPulse.SetActive(false);
			GiftMoney.SetActive(false);
			GiftList.SetActive(false);


			cancelButton.SetActive(true);
			acceptButton.SetActive(true);
			closeButton.SetActive(false);

			textMesh.gameObject.SetActive (true);

			backgroundTransform.localScale = new Vector3 (scale, scale, scale);

			// With two buttons, accept goes to the left slot and cancel to the right; otherwise
			// accept alone takes the single slot.
			if(showCancel)
			{
				cancelButton.SetActive(true);
				acceptButton.transform.localPosition=leftButtonPos.localPosition;
				cancelButton.transform.localPosition=rightButtonPos.localPosition;
			}
			else
			{
				cancelButton.SetActive(false);
				acceptButton.transform.localPosition=singleButtonPos.localPosition;
			}
				
			this.acceptCallback = acceptCallback;
			this.cancelCallback = cancelCallback;

			MeshRenderer mr = textMesh.GetComponent<MeshRenderer>();
			// When the resolved text contains a "<quad" tag, iconMaterial is added as a second
			// material for it to draw with; otherwise the renderer is cut back to its first
			// material only.
			if (textMesh.text.text.Contains("<quad"))
			{
				Material[] mats = new Material[2];
				mats[0] = mr.materials[0];
				mats[1] = iconMaterial;
				mr.materials = mats;
			}
			else
			{
				Material[] mats = new Material[1];
				mats[0] = mr.materials[0];
				mr.materials = mats;
			}

			SetGuiActive(true);
			inputActive = true;
		}
		/// <summary>
		/// The daily-gift variant: the text moves to the title position, and _day is kept for
		/// ShowComeBack.
		/// </summary>
		public void ShowPopup(string messageID, int day, bool showCancel=true, System.Action acceptCallback=null, System.Action cancelCallback=null, float scale=2f)
		{


			_day = day;

			textMesh.stringID = messageID;
			textMesh.UpdateText();


			textMesh.gameObject.transform.position=titleTextPos.position;

			_dailyGift = true;
			cancelButton.SetActive(true);
			acceptButton.SetActive(true);
			closeButton.SetActive(false);

			textMesh.gameObject.SetActive (true);

			backgroundTransform.localScale = new Vector3 (scale, scale, scale);

			if(showCancel)
			{
				cancelButton.SetActive(true);
				acceptButton.transform.localPosition=leftButtonPos.localPosition;
				cancelButton.transform.localPosition=rightButtonPos.localPosition;
			}
			else
			{
				cancelButton.SetActive(false);
				acceptButton.transform.localPosition=singleButtonPos.localPosition;
			}

			this.acceptCallback = acceptCallback;
			this.cancelCallback = cancelCallback;

			MeshRenderer mr = textMesh.GetComponent<MeshRenderer>();
			if (textMesh.text.text.Contains("<quad"))
			{
				Material[] mats = new Material[2];
				mats[0] = mr.materials[0];
				mats[1] = iconMaterial;
				mr.materials = mats;
			}
			else
			{
				Material[] mats = new Material[1];
				mats[0] = mr.materials[0];
				mr.materials = mats;
			}



			GiftMoney.SetActive(true);
			GiftMedkit.SetActive(true);
			GiftPulse.SetActive(true);
			GiftList.SetActive(false);
					
			// These are the rewards for days 1 to 5; for example, day 3 shows 5 medkits, 12 pulses
			// and 10000 money. Any other day leaves the texts as they were last set.
			switch(day)
			{
				
				case 1:
				_medKitsMesh.text="2";
				_pulsesMesh.text="5";
				_moneyTextMesh.text="0";
				break;
				case 2:
				_medKitsMesh.text="3";
				_pulsesMesh.text="7";
				_moneyTextMesh.text="5000";
				break;
				case 3:
				_medKitsMesh.text="5";
				_pulsesMesh.text="12";
				_moneyTextMesh.text="10000";
				break;
				case 4:
				_medKitsMesh.text="8";
				_pulsesMesh.text="20";
				_moneyTextMesh.text="25000";
				break;
				case 5:
				_medKitsMesh.text="12";
				_pulsesMesh.text="30";
				_moneyTextMesh.text="50000";
				break;
				
				default:

				break;
			}
			
			ZombieStore.instance.Save();
			SetGuiActive(true);
			inputActive = true;
		}
		/// <summary>
		/// This closes the popup without running either callback.
		/// </summary>
		public void HidePopup()
		{
			SetGuiActive(false);
			inputActive = false;
			GuiManager.instance.OnPopupClosed();
		}

#endregion

#region Private Methods
		public void AcceptPopupButtonOnClick()
		{
			// The callback runs before the GUI is hidden and GuiManager is notified.
			if(!_dailyGift)
			{
				if (acceptCallback != null)
			{
				acceptCallback();
			}
			SetGuiActive(false);
			GuiManager.instance.OnPopupClosed();
			}
			else
			{
				//Muestra COME BACK TOMORROW
				ShowComeBack();
				
			}
		
		}

		public void CancelPopupButtonOnClick()
		{

			if(!_dailyGift)
			{
				if (cancelCallback != null)
			{
				cancelCallback();
			}
			SetGuiActive(false);
			GuiManager.instance.OnPopupClosed();
			}
			else
			{
				//Muestra COME BACK TOMORROW

				ShowComeBack();
			}
		}

		private void ShowComeBack()
		{
			// Clearing the flag makes the next press take the normal path. That path runs the
			// callback stored by the day show.
			_dailyGift=false;
			GiftMoney.SetActive(false);
			GiftMedkit.SetActive(false);
			GiftPulse.SetActive(false);
			GiftList.SetActive(true);
			textMesh.gameObject.SetActive(false);
			acceptButton.gameObject.SetActive(true);
			closeButton.SetActive(false);
			// Only accept is repositioned here. Cancel stays active from the day show, so Escape
			// in this view goes to CancelPopupButtonOnClick.
			acceptButton.transform.localPosition=giftsButtonPos.localPosition;
			backgroundTransform.localScale = new Vector3 (2f, 2f, 2f);
			
			// Days before _day get GiftStatus[0] with black text, the current day GiftStatus[1],
			// and later days GiftStatus[2], both in red. With _day 3, indices 0 and 1 are past and
			// index 2 is current. DayText needs at least Gifts.Length entries and GiftStatus at
			// least three.
			for(int i=0;i<Gifts.Length;i++)
			{
				if(i < _day-1)
				{
					Gifts[i].GetComponent<SpriteRenderer>().sprite=GiftStatus[0];
					DayText[i].color=Color.black;
					DayText[i].text=(i+1).ToString();
				}
				else if(i == _day-1)
				{
					Gifts[i].GetComponent<SpriteRenderer>().sprite=GiftStatus[1];
					DayText[i].text=(i+1).ToString();
					DayText[i].color=Color.red;
				}
				else
				{
					Gifts[i].GetComponent<SpriteRenderer>().sprite=GiftStatus[2];
					DayText[i].text=(i+1).ToString();
					DayText[i].color=Color.red;
				}
			}
			

		}


		private void Update()
		{
			

			if(inputActive)
			{
				// Escape works only while inputActive. It uses activeInHierarchy, so cancel counts
				// as visible only if its parents are active too.
				if (Input.GetKeyDown(KeyCode.Escape))
				{
				
					if (cancelButton.activeInHierarchy)
					{
						CancelPopupButtonOnClick();
					}
					else
					{
						AcceptPopupButtonOnClick();
					}
				}
			}
		}
#endregion
}
