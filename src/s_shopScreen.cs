/*
 * Builds and runs an in-game shop for characters, helmet weapons and health powers, and sells coin
 * packs. On startup, init_data reads three SQLite tables through Gamedata_Manager into three lists
 * of character_details, and set_Data paints each slot as either priced or owned. Releases from the
 * static Gesture events reach OnTouchUp, which raycasts the UI camera and dispatches on the hit
 * object's name to buy or select items, switch tabs, close, open free coins or start a coin
 * purchase. On the character tab, the release flag makes Update snap the scroll container to one
 * of four pages. Ownership lives in both the lists and the database, and three light transforms
 * are reparented under whichever item is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;
using System.Globalization;
/// <summary>
/// Expects the HideInInspector transforms to be assigned before Awake, since init_data dereferences
/// the containers and lights immediately.
/// </summary>
public class s_shopScreen : MonoBehaviour
{
	[HideInInspector]
	public Transform character_tab;
	[HideInInspector]
	public Transform weapon_tab;
	[HideInInspector]
	public Transform character_container;
	[HideInInspector]
	public Transform weapon_container;
	[HideInInspector]
	public Transform power_container;
	[HideInInspector]
	public Transform light_ch;
	[HideInInspector]
	public Transform light_wp;
	[HideInInspector]
	public Transform light_pw;
	[HideInInspector]
	public Transform fingoo_image;
	[HideInInspector]
	public Transform weapon_image;
	/// <summary>
	/// Each list is indexed by slot number minus one, so slot object "ch_3" reads element 2;
	/// purchases update ch_status here as well as in the database.
	/// </summary>
	List<character_details> mlist_ch_details;
	List<character_details> mlist_wp_details;
	List<character_details> mlist_pwr_details;
	/// <summary>
	/// Read from game_data at startup and compared with the slot number in set_Data to decide which
	/// owned character is highlighted.
	/// </summary>
	int current_character_id;
	/// <summary>
	/// Seconds a tap locks further taps before Enable_Click reopens them; close and free-coins
	/// actions fire at half of it, 0.5s.
	/// </summary>
	float delay = 1.0f;
	/// <summary>
	/// Set to 1 by every release and back to 0 by a press or once Update has handled the swipe.
	/// </summary>
	int touch_up = 0;
	tk2dSprite tab_image;
	/// <summary>
	/// Character page shown, 0 to 3; tab_change and Paging keep it in that range and Paging_star
	/// lights the matching star.
	/// </summary>
	int current_character_tab = 0;
	/// <summary>
	/// 0 for the character tab, 1 for weapons; only OnFreeCoinsClick reads it, to label the
	/// analytics event.
	/// </summary>
	int current_open_tab = 0;
	/// <summary>
	/// Debounce for every button in OnTouchUp: cleared on a tap and restored by the delayed
	/// Enable_Click call.
	/// </summary>
	bool allow_touch = true;
	/// <summary>
	/// Raised by any drag so the release that ends a swipe is not treated as a tap; cleared by a
	/// release that performs no action.
	/// </summary>
	bool isDragging = false;
	/// <summary>
	/// init_data runs first so the lists, slot visuals and paging stars are ready before the coin
	/// text is drawn.
	/// </summary>
	void Awake ()
	{
		init_data ();
		tab_image = this.transform.FindChild ("header_image").GetComponent<tk2dSprite> ();
		update_currancy ();
		// Once all six social and video reward flags are at least 1, the free-coins button's
		// animation is switched off.
		if (PlayerPrefs.GetInt ("Video", 0) >= 1 && PlayerPrefs.GetInt ("Twitter_Tweet_mode", 0) >= 1 && PlayerPrefs.GetInt ("FacebookLike_mode", 0) >= 1 && PlayerPrefs.GetInt ("FacebookPost_mode", 0) >= 1 && PlayerPrefs.GetInt ("Twitter_Twitter_Follow_mode", 0) >= 1 && PlayerPrefs.GetInt ("Facebook_Invite_mode", 0) >= 1) {
			this.transform.FindChild ("inapTab").FindChild ("getFreeCoins").GetComponent<tk2dSpriteAnimator> ().enabled = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Swipe handling runs only on the character tab, once per release. OnTouchUp sets
		// touch_up to 1 and this consumes it on the next frame.
		if (character_tab.gameObject.activeSelf) {
			if (touch_up == 1) {
				// A slow release snaps to the nearest page by position; a faster flick steps one
				// page in the sign of the velocity. Zeroing the velocity afterwards stops the
				// scroll area from carrying the motion on.
				if (Mathf.Abs (character_container.parent.GetComponent<tk2dUIScrollableArea> ().swipeCurrVelocity) < 0.1f) {
					Paging (character_container.parent.GetComponent<tk2dUIScrollableArea> ().swipeCurrVelocity);
					character_container.parent.GetComponent<tk2dUIScrollableArea> ().swipeCurrVelocity = 0;
					touch_up = 0;
				} else {
					tab_change (character_container.parent.GetComponent<tk2dUIScrollableArea> ().swipeCurrVelocity);
					character_container.parent.GetComponent<tk2dUIScrollableArea> ().swipeCurrVelocity = 0;
					touch_up = 0;
				}
			}
		}
	}

	/// <summary>
	/// Runs three queries in turn, closing each reader before the next, then fills the slots and
	/// the paging stars; it depends on the containers being assigned.
	/// </summary>
	void init_data ()
	{
		mlist_ch_details = new List<character_details> ();
		string str = "SELECT ch_id,health,status,unlock_value FROM character_manager";
		Mono.Data.Sqlite.SqliteDataReader reader = Gamedata_Manager.ExecuteDataQuery (str);
		while (reader.Read()) {
			mlist_ch_details.Add (new character_details (reader.GetInt32 (0), reader.GetInt32 (1), reader.GetInt32 (2), reader.GetInt32 (3)));
		}
		reader.Close ();
		reader = null;
		str = null;
		mlist_pwr_details = new List<character_details> ();
		str = "SELECT power_id,unlock_value,health,status FROM power_manager WHERE type = 1";
		reader = Gamedata_Manager.ExecuteDataQuery (str);
		while (reader.Read()) {
			// The power query selects unlock_value second, so indices 2, 3, 1 reorder it to id,
			// health, status, unlock_value, matching the column order of the character query.
			mlist_pwr_details.Add (new character_details (reader.GetInt32 (0), reader.GetInt32 (2), reader.GetInt32 (3), reader.GetInt32 (1)));
		}
		reader.Close ();
		reader = null;
		str = null;
		mlist_wp_details = new List<character_details> ();
		str = "SELECT power_id,unlock_value,health,status FROM power_manager WHERE type = 0";
		reader = Gamedata_Manager.ExecuteDataQuery (str);
		while (reader.Read()) {
			mlist_wp_details.Add (new character_details (reader.GetInt32 (0), reader.GetInt32 (2), reader.GetInt32 (3), reader.GetInt32 (1)));
		}
		reader.Close ();
		reader = null;
		str = null;
		// Falls back to 1 when the field cannot be read, judging by the default passed.
		current_character_id = Gamedata_Manager.getField_status ("game_data", "current_character", 1);
		set_Data ();
		this.transform.FindChild ("paging").gameObject.SetActive (true);
		Paging_star ();
	}

	/// <summary>
	/// Walks slots 1 to 21 for characters and only slots 1 to 4 for weapons and powers; a slot past
	/// the end of its list is left untouched.
	/// </summary>
	void set_Data ()
	{
		Transform priceBar, item;
		for (int slot = 1; slot <= 21; slot ++) {
			if (mlist_ch_details.Count >= slot) {
				item = character_container.FindChild ("ch_" + slot);
				priceBar = item.FindChild ("price_bar");
				if (mlist_ch_details [slot - 1].ch_status > 0) {
					priceBar.gameObject.SetActive (false);
					tk2dSprite sold = item.FindChild ("sold_out").GetComponent<tk2dSprite> ();
					sold.gameObject.SetActive (true);
					// Characters are matched by slot number, while weapons and powers below are
					// matched by ch_id against the values held in Constants.
					if (current_character_id == slot) {
						sold.spriteId = sold.GetSpriteIdByName (sold.CurrentSprite.name.Replace ("sold", "active"));
						light_ch.gameObject.SetActive (true);
						light_ch.parent = item.transform;
						light_ch.localPosition = new Vector3 (-0.25f, 0.12f, 0.15f);
					}
					sold = null;
				} else {
					TextMesh priceText = priceBar.GetChild (0).GetComponent<TextMesh> ();
					// The "##,#" format with invariant culture gives comma thousands separators,
					// for example 25000 becomes "25,000" whatever the device locale.
					priceText.text = mlist_ch_details [slot - 1].ch_unlock_value.ToString ("##,#", CultureInfo.InvariantCulture);
					priceText = null;
				}
				item = null;
				priceBar = null;
			}
			// Weapons and powers share one four-slot pass, so a fifth row in either list is never
			// shown.
			if (slot <= 4) {
				if (mlist_wp_details.Count >= slot) {
					item = weapon_container.FindChild ("weapon_" + slot);
					priceBar = item.FindChild ("price_bar");
					if (mlist_wp_details [slot - 1].ch_status > 0) {
						priceBar.gameObject.SetActive (false);
						tk2dSprite sold = item.FindChild ("sold_out").GetComponent<tk2dSprite> ();
						sold.gameObject.SetActive (true);
						// Also writes the active helmet to PlayerPrefs so the stored choice
						// matches what is highlighted.
						if (mlist_wp_details [slot - 1].ch_id == Constants.current_helmet_weapon) {
							PlayerPrefs.SetInt ("current_helmet", Constants.current_helmet_weapon);
							sold.spriteId = sold.GetSpriteIdByName (sold.CurrentSprite.name.Replace ("sold", "active"));
							light_wp.gameObject.SetActive (true);
							light_wp.parent = item.transform;
							light_wp.localPosition = new Vector3 (-0.14f, 0.07f, 0.15f);
						}
						sold = null;
					} else {
						TextMesh priceText = priceBar.GetChild (0).GetComponent<TextMesh> ();
						priceText.text = mlist_wp_details [slot - 1].ch_unlock_value.ToString ("##,#", CultureInfo.InvariantCulture);
						priceText = null;
					}
				}
				if (mlist_pwr_details.Count >= slot) {
					item = power_container.FindChild ("power_" + slot);
					priceBar = item.FindChild ("price_bar");
					if (mlist_pwr_details [slot - 1].ch_status > 0) {
						priceBar.gameObject.SetActive (false);
						tk2dSprite sold = item.FindChild ("sold_out").GetComponent<tk2dSprite> ();
						sold.gameObject.SetActive (true);
						if (mlist_pwr_details [slot - 1].ch_id == Constants.current_health_power) {
							PlayerPrefs.SetInt ("current_health", Constants.current_health_power);
							sold.spriteId = sold.GetSpriteIdByName (sold.CurrentSprite.name.Replace ("sold", "active"));
							light_pw.gameObject.SetActive (true);
							light_pw.parent = item.transform;
							light_pw.localPosition = new Vector3 (-0.2f, 0.2f, 0.15f);
						}
						sold = null;
					} else {
						TextMesh priceText = priceBar.GetChild (0).GetComponent<TextMesh> ();
						priceText.text = mlist_pwr_details [slot - 1].ch_unlock_value.ToString ("##,#", CultureInfo.InvariantCulture);
						priceText = null;
					}
				}
			}
		}
	}

	void OnEnable ()
	{
		// The up and right-mouse-up events both route to OnTouchUp, so buttons act on release
		// rather than on press. OnDisable must remove exactly these four handlers.
		Gesture.onTouchDownE += this.OnTouch;
		Gesture.onTouchUpE += this.OnTouchUp;
		Gesture.onMouse1UpE += this.OnTouchUp;
		Gesture.onDraggingE += HandleonDraggingE;
	}

	/// <summary>
	/// Any drag, on any tab, marks the next release as a swipe rather than a tap.
	/// </summary>
	void HandleonDraggingE (DragInfo dragInfo)
	{
		isDragging = true;
	}

	/// <summary>
	/// Expects four children star_0 to star_3 under "paging"; swapping sprite names in both
	/// directions is harmless when a star already shows the wanted state.
	/// </summary>
	void Paging_star ()
	{
		Transform star_1 = this.transform.FindChild ("paging");
		for (int i = 0; i<=3; i++) {
			tk2dSprite temp2dSprite = star_1.FindChild ("star_" + i).GetComponent<tk2dSprite> ();
			if (i == current_character_tab) {
				temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("disable", "active"));
			} else {
				temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("active", "disable"));
			}
		}
	}

	/// <summary>
	/// Steps exactly one page: a positive direction moves to the next page (x 0, -6.65, -13.27,
	/// -19.8), any other value to the previous one. At page 3 going forward or page 0 going back
	/// nothing moves, but the stars are still refreshed.
	/// </summary>
	void tab_change (float direction)
	{
		// Stopping a running tween first keeps two MoveTo calls from pulling the container toward
		// different pages.
		iTween.Stop (character_container.gameObject);
		if (direction > 0) {
			if (current_character_tab == 0) {
				current_character_tab = 1;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -6.65f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			} else if (current_character_tab == 1) {
				current_character_tab = 2;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -13.27f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			} else if (current_character_tab == 2) {
				current_character_tab = 3;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -19.8f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			}
		} else {
			if (current_character_tab == 1) {
				current_character_tab = 0;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", 0, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			} else if (current_character_tab == 2) {
				current_character_tab = 1;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -6.65f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			} else if (current_character_tab == 3) {
				current_character_tab = 2;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -13.27f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			}
		}
		Paging_star ();
	}

	/// <summary>
	/// Chooses the page from the container's position alone; for example x = -11 gives abx 11, so
	/// page 2 and a tween to -13.27.
	/// </summary>
	void Paging (float direction)
	{
		character_container.transform.parent.GetComponent<tk2dUIScrollableArea> ().enabled = false;
		iTween.Stop (character_container.gameObject);
		float abx = Mathf.Abs (character_container.transform.localPosition.x);
		if (abx <= 4) {
			current_character_tab = 0;
			iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", 0, "time", 0.2f, "EaseType", iTween.EaseType.linear));
		} else if (abx > 4 && abx <= 9) {
			if (character_container.transform.localPosition.x > 0.0f) {
				current_character_tab = 0;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", 0, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			} else {
				current_character_tab = 1;
				iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -6.65f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
			}
		} else if (abx > 9 && abx <= 15) {
			current_character_tab = 2;
			iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -13.27f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
		} else if (abx > 15) {
			current_character_tab = 3;
			iTween.MoveTo (character_container.gameObject, iTween.Hash ("x", -19.8f, "time", 0.2f, "EaseType", iTween.EaseType.linear));
		}
		character_container.transform.parent.GetComponent<tk2dUIScrollableArea> ().enabled = true;
		Paging_star ();
	}

	/// <summary>
	/// A new press clears any release flag still waiting for Update.
	/// </summary>
	void OnTouch (Vector2 pos)
	{
		touch_up = 0;
	}

	/// <summary>
	/// A release is only acted on when the ray hits something, no drag preceded it and
	/// GameController allows touches; otherwise only isDragging is reset. touch_up is set in every
	/// case so Update can handle the swipe.
	/// </summary>
	void OnTouchUp (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit hit;
		// Excludes layer 8 from the raycast, which reaches 20 units from the UI camera.
		int layer_mask = 1 << 8;
		layer_mask = ~layer_mask;//It gives us all layers layers except layer 8
		if (Physics.Raycast (ray, out hit, 20f, layer_mask) && !isDragging && GameController.instance.isTouchAvailable) {
			// Names are tested in order with Contains, so "ch_", "weapon_", "power_" and "IAP_"
			// match any object whose name includes them, while the tab and close buttons need an
			// exact name.
			if (hit.transform.name.Contains ("ch_") && allow_touch) {
				allow_touch = false;
				if (Constants.SOUND_STATUS == 0 && hit.transform.FindChild ("light_character") == null) {
					GameController.instance.OnBtnClickSound ();
				}
				Invoke ("Enable_Click", delay);
				GameController.instance.DisableTouchForDelay (delay, true);
				// A character slot that already has a child named light_character gets no sound
				// and no buy or select; weapons and powers below still call OnBtn_BuyClick in that
				// case and only skip the sound.
				if (hit.transform.FindChild ("light_character") == null) {
					OnBtn_BuyClick (hit.transform, mlist_ch_details, 0);
				}
			} else if (hit.transform.name.Contains ("weapon_") && allow_touch) {
				allow_touch = false;
				if (Constants.SOUND_STATUS == 0 && hit.transform.FindChild ("light_weapon") == null) {
					GameController.instance.OnBtnClickSound ();
				}
				Invoke ("Enable_Click", delay);
				GameController.instance.DisableTouchForDelay (delay, true);
				OnBtn_BuyClick (hit.transform, mlist_wp_details, 1);
			} else if (hit.transform.name.Contains ("power_") && allow_touch) {
				allow_touch = false;
				if (Constants.SOUND_STATUS == 0 && hit.transform.FindChild ("light_power") == null) {
					GameController.instance.OnBtnClickSound ();
				}
				Invoke ("Enable_Click", delay);
				GameController.instance.DisableTouchForDelay (delay, true);
				OnBtn_BuyClick (hit.transform, mlist_pwr_details, 2);
			} else if (hit.transform.name == "fingoo" && allow_touch) {
				if (Constants.SOUND_STATUS == 0 && !character_tab.gameObject.activeSelf) {
					GameController.instance.OnBtnClickSound ();
				}
				allow_touch = false;
				Invoke ("Enable_Click", delay);
				Change_tab (0);
			} else if (hit.transform.name == "weapons" && allow_touch) {
				if (Constants.SOUND_STATUS == 0 && !weapon_tab.gameObject.activeSelf) {
					GameController.instance.OnBtnClickSound ();
				}
				allow_touch = false;
				Invoke ("Enable_Click", delay);
				Change_tab (1);
			} else if (hit.transform.name == "btn-close" && allow_touch) {
				allow_touch = false;
				if (Constants.SOUND_STATUS == 0) {
					GameController.instance.OnBtnClickSound ();
				}
				// Closing waits half the delay so the touch effect on the button can play first.
				Invoke ("OnClose", delay / 2.0f);
				Invoke ("Enable_Click", delay);
				GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, delay / 2.0f);
				GameController.instance.DisableTouchForDelay (delay, true);
			} else if (hit.transform.name == "getFreeCoins" && allow_touch) {
				allow_touch = false;
				if (Constants.SOUND_STATUS == 0) {
					GameController.instance.OnBtnClickSound ();
				}
				Invoke ("Enable_Click", delay);
				Invoke ("OnFreeCoinsClick", delay / 2.0f);
				GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, delay / 2.0f);
				GameController.instance.DisableTouchForDelay (delay, true);
			} else if (hit.transform.name.Contains ("IAP_") && allow_touch) {
				allow_touch = false;
				if (Constants.SOUND_STATUS == 0) {
					GameController.instance.OnBtnClickSound ();
				}
				Invoke ("Enable_Click", delay);
				GameController.instance.AddButtonTouchEffect (hit.transform.gameObject, delay / 2.0f);
				GameController.instance.DisableTouchForDelay (delay, true);
				// Stores a record of the tapped pack, for example "coins;IAP_3", before the
				// purchase starts.
				PlayerPrefs.SetString ("Clicked_inapp", "coins;" + hit.transform.name);
				StartCoroutine (onIAPClick (hit.transform));
			}
		} else {
			isDragging = false;
		}
		touch_up = 1;
	}

	void CheckForSwipe ()
	{

	}
	//==============================================================================================//
	private IEnumerator onIAPClick (Transform hit_GO)
	{
		yield return new WaitForSeconds (.5f);
		if (GameController.instance.isInternetAvailable ()) {
			// Throws if the name has no second '_' segment or that segment is not an integer.
			int inapp_id = int.Parse (hit_GO.transform.name.Split ('_') [1]);
			string product_id = string.Empty;
			int reward_value = 0;
			if (inapp_id == 1) {
				product_id = "p1";
				reward_value = 100000;
			} else if (inapp_id == 2) {
				product_id = "p7";
				reward_value = 300000;
			} else if (inapp_id == 3) {
				product_id = "p8";
				reward_value = 500000;
			} else if (inapp_id == 4) {
				product_id = "p10";
				reward_value = 1000000;
			} else if (inapp_id == 5) {
				product_id = "p11";
				reward_value = 2000000;
			}
			
			// A pack number outside 1 to 5 leaves the reward at 0, and that case skips the
			// analytics call.
			if (reward_value != 0) {
				GameController.logFlurryEvent ("Store", "3_Click_Coins", "Click_On_Coins_" + reward_value + string.Empty);
			}
			// The callback credits Constants.coins, then pushes the total to GameController and
			// refreshes this screen's text, so all three stay in step.
			IAPManager.instance.purchaseProduct (product_id, true, (didsucceded, productID) => {
				if (didsucceded) {
					Constants.coins += reward_value;
					GameController.instance.UpdateGameCurrencyFromConstans ();
					update_currancy ();
					if (reward_value != 0) {
						GameController.logFlurryEvent ("Store", "3_Click_Coins", "Successfully_Purchased_Coins_" + reward_value + string.Empty);
					}
					PlayerPrefs.SetInt ("AnyInAppDone", 1);
					GameController.instance.setRemove_Ads_val ();
					GameController.instance.ShowMessage (Constants.inapp_success_msg, "Congratulations!");
					
                    // Looks the object up by name across the scene; when found, its collider is
                    // disabled before it is deactivated.
                    GameObject remove_ad = GameObject.Find("12_christmas-logo-1");
                    if (remove_ad != null)
                    {
                        remove_ad.transform.GetComponent<BoxCollider>().enabled = false;
                        remove_ad.SetActive(false);
                    }
				} else {
					GameController.instance.ShowMessage (Constants.inapp_Failed_msg, "Oops!");
				}
			});
		} else {
			// Repeats the online mapping only so the click event carries the same reward label.
			int inapp_id = int.Parse (hit_GO.transform.name.Split ('_') [1]);
			string product_id = string.Empty;
			int reward_value = 0;
			if (inapp_id == 1) {
				product_id = "p1";
				reward_value = 100000;
			} else if (inapp_id == 2) {
				product_id = "p7";
				reward_value = 300000;
			} else if (inapp_id == 3) {
				product_id = "p8";
				reward_value = 500000;
			} else if (inapp_id == 4) {
				product_id = "p10";
				reward_value = 1000000;
			} else if (inapp_id == 5) {
				product_id = "p11";
				reward_value = 2000000;
			}
			if (reward_value != 0) {
				GameController.logFlurryEvent ("Store", "3_Click_Coins", "Click_On_Coins_" + reward_value + string.Empty);
			}
			GameController.instance.ShowMessage (Constants.connection_error_msg, "ALERT!");
		}
	}

	/// <summary>
	/// Opens the FreeCoins prefab as a new window on GameController's window stack.
	/// </summary>
	void OnFreeCoinsClick ()
	{
		if (current_open_tab == 0) {
			GameController.logFlurryEvent ("Store", "7_Free_Coins_Click", "Tab_Character");
		} else {
			GameController.logFlurryEvent ("Store", "7_Free_Coins_Click", "Tab_Weapons");
		}
		GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/FreeCoins"));
	}

	/// <summary>
	/// If the weapons window pushed by Change_tab is on top of the stack, it is popped and
	/// destroyed before OnBackButtonPressed runs.
	/// </summary>
	void OnClose ()
	{
		string topItem = GameController.instance.getItemOnStack ();
		if (topItem.Contains ("weapons")) {
			Destroy (GameController.instance.PopWindow ());
		}
		GameController.instance.OnBackButtonPressed ();
	}

	/// <summary>
	/// Tab 0 shows characters and the paging stars; tab 1 shows weapons and hides the stars. Any
	/// other value does nothing. The header sprite is mirrored with FlipX rather than swapped.
	/// </summary>
	public void Change_tab (int tab)
	{
		if (tab == 0) {
			tab_image.FlipX = false;
			tk2dSprite temp2dSprite = fingoo_image.GetComponent<tk2dSprite> ();
			temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("disable", "active"));
			temp2dSprite = null;
			temp2dSprite = weapon_image.GetComponent<tk2dSprite> ();
			temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("active", "disable"));
			string topItem = GameController.instance.getItemOnStack ();
			if (topItem.Contains ("weapons")) {
				Destroy (GameController.instance.PopWindow ());
			}
			weapon_tab.gameObject.SetActive (false);
			if (!character_tab.gameObject.activeSelf) {
				character_tab.gameObject.SetActive (true);
			}
			this.transform.FindChild ("paging").gameObject.SetActive (true);
			GameController.logFlurryEvent ("Store", "5_Tab_Character", "Count");
			current_open_tab = 0;
		} else if (tab == 1) {
			tab_image.FlipX = true;
			tk2dSprite temp2dSprite = fingoo_image.GetComponent<tk2dSprite> ();
			temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("active", "disable"));
			temp2dSprite = null;
			temp2dSprite = weapon_image.GetComponent<tk2dSprite> ();
			temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("disable", "active"));
			character_tab.gameObject.SetActive (false);
			// The weapons prefab is pushed only when the weapon tab was hidden, so repeated taps
			// on the weapons button do not stack duplicate windows.
			if (!weapon_tab.gameObject.activeSelf) {
				GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/Shopscreen/weapons"));
				weapon_tab.gameObject.SetActive (true);
			}
			this.transform.FindChild ("paging").gameObject.SetActive (false);
			GameController.logFlurryEvent ("Store", "6_Tab_Weapons", "Count");
			current_open_tab = 1;
		}
	}

	/// <summary>
	/// Called through Invoke after delay seconds to lift the debounce set in OnTouchUp.
	/// </summary>
	void Enable_Click ()
	{
		allow_touch = true;
	}

	/// <summary>
	/// Plays the item's own audio clip half a second after a character is bought or selected, under
	/// the same SOUND_STATUS == 0 check used for click sounds.
	/// </summary>
	IEnumerator PlaySound (Transform GO)
	{
		yield return new WaitForSeconds (0.5f);
		if (Constants.SOUND_STATUS == 0) {
			if (GO.audio != null && GO.audio.clip != null) {
				GO.audio.Play ();
			}
		}
	}

	/// <summary>
	/// Handles a tap on an item slot. type picks the list and storage: 0 characters, 1 helmets, 2
	/// health powers. An unowned item is bought if coins allow, and an owned one is made active
	/// without cost.
	/// </summary>
	void OnBtn_BuyClick (Transform GO, List<character_details> mlist_temp, int type)
	{
		// The slot number comes from the name, for example "weapon_3" gives id 3 and list index 2.
		int id = int.Parse (GO.name.Split ('_') [1]);
		int price = mlist_temp [id - 1].ch_unlock_value;
		// A status of 0 or less means not owned; with too few coins nothing changes except the
		// not-enough message.
		if (mlist_temp [id - 1].ch_status <= 0) {
			if (Constants.coins >= price) {
				Constants.coins -= price;
				GameController.instance.UpdateGameCurrencyFromConstans ();
				// Marking ownership in the list as well as the database lets later taps on the
				// same slot take the select branch without a new query.
				mlist_temp [id - 1].ch_status = 1;
				if (type == 0) {
					Gamedata_Manager.setField_status ("character_manager", "status", id, 1, "ch_id");
					Gamedata_Manager.setField_status ("game_data", "current_character", 1, id, "id");
					Constants.character = id;
					// Character health is stored one above the value read from the table.
					Constants.characterHealth = mlist_temp [id - 1].ch_health + 1;
					StartCoroutine (PlaySound (GO));
					light_ch.gameObject.SetActive (true);
					light_ch.parent = GO.transform;
					light_ch.localPosition = new Vector3 (-0.25f, 0.12f, 0.15f);
					GameController.logFlurryEvent ("Store", "1_Fingoo_Character", "Fingoo_" + id + "_" + price + string.Empty);
					GameController.instance.ShowMessage ("You've Successfully Unlocked New Character.", "Congratulations!");
				} else if (type == 1) {
					PlayerPrefs.SetInt ("current_helmet", id);
					Gamedata_Manager.setField_status ("power_manager", "status", id, 1, "id");
					light_wp.gameObject.SetActive (true);
					Constants.current_helmet_weapon = id;
					light_wp.parent = GO.transform;
					light_wp.localPosition = new Vector3 (-0.14f, 0.07f, 0.15f);
					GameController.logFlurryEvent ("Store", "2_Weapon", "Helmet_" + price + string.Empty);
					GameController.instance.ShowMessage ("You've Successfully Purchased New Weapon.", "Congratulations!");
				} else if (type == 2) {
					// For example power_2 writes status to power_manager row 6.
					PlayerPrefs.SetInt ("current_health", id);
					Gamedata_Manager.setField_status ("power_manager", "status", id + 4, 1, "id");//add 4 becase 1 to 4 types for helmates
					Constants.current_health_power = id;
					light_pw.gameObject.SetActive (true);
					light_pw.parent = GO.transform;
					light_pw.localPosition = new Vector3 (-0.2f, 0.2f, 0.15f);
					GameController.logFlurryEvent ("Store", "2_Weapon", "Health_" + price + string.Empty);
					GameController.instance.ShowMessage ("You've Successfully Purchased New Life.", "Congratulations!");
				}
				update_currancy ();
				GO.FindChild ("price_bar").gameObject.SetActive (false);
				tk2dSprite temp2dSprite = GO.FindChild ("sold_out").GetComponent<tk2dSprite> ();
				temp2dSprite.gameObject.SetActive (true);
				temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("sold", "active"));
				// Resets every other owned slot of the same type from "active" back to "sold",
				// leaving only this item highlighted.
				CheckForOther_activeItems (id, type);
			} else {
				GameController.instance.ShowNotEnough_Message (true);
			}
		} else {
			// Selecting an owned character writes current_character to the database; helmets and
			// powers are stored only in PlayerPrefs and Constants.
			if (type == 0) {
				Gamedata_Manager.setField_status ("game_data", "current_character", 1, id, "id");
				if (id == 1) {
					GameController.logFlurryEvent ("Store", "1_Fingoo_Character", "Active");
				}
				Constants.character = id;
				Constants.characterHealth = mlist_temp [id - 1].ch_health + 1;
				StartCoroutine (PlaySound (GO));
				CheckForOther_activeItems (id, 0);
				light_ch.gameObject.SetActive (true);
				light_ch.parent = GO.transform;
				light_ch.localPosition = new Vector3 (-0.25f, 0.12f, 0.15f);
			} else if (type == 1) {
				PlayerPrefs.SetInt ("current_helmet", id);
				Constants.current_helmet_weapon = id;
				CheckForOther_activeItems (id, 1);
				light_wp.gameObject.SetActive (true);
				light_wp.parent = GO.transform;
				light_wp.localPosition = new Vector3 (-0.14f, 0.07f, 0.15f);
			} else if (type == 2) {
				PlayerPrefs.SetInt ("current_health", id);
				Constants.current_health_power = id;
				CheckForOther_activeItems (id, 2);
				light_pw.gameObject.SetActive (true);
				light_pw.parent = GO.transform;
				light_pw.localPosition = new Vector3 (-0.2f, 0.2f, 0.15f);
			}
			tk2dSprite temp2dSprite = GO.FindChild ("sold_out").GetComponent<tk2dSprite> ();
			temp2dSprite.gameObject.SetActive (true);
			temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("sold", "active"));
		}
	}

	/// <summary>
	/// Finds each slot by the item's ch_id rather than its list position, and only touches owned
	/// items other than id; a null list skips the work.
	/// </summary>
	void CheckForOther_activeItems (int id, int type)
	{
		tk2dSprite temp2dSprite;
		if (type == 0 && mlist_ch_details != null) {
			for (int i = 0; i < mlist_ch_details.Count; i++) {
				if (mlist_ch_details [i].ch_status > 0 && mlist_ch_details [i].ch_id != id) {
					temp2dSprite = character_container.FindChild ("ch_" + mlist_ch_details [i].ch_id).FindChild ("sold_out").GetComponent<tk2dSprite> ();
					temp2dSprite.gameObject.SetActive (true);
					temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("active", "sold"));
					temp2dSprite = null;
				}
			}
		} else if (type == 1 && mlist_wp_details != null) {
			for (int i = 0; i < mlist_wp_details.Count; i++) {
				if (mlist_wp_details [i].ch_status > 0 && mlist_wp_details [i].ch_id != id) {
					temp2dSprite = weapon_container.FindChild ("weapon_" + mlist_wp_details [i].ch_id).FindChild ("sold_out").GetComponent<tk2dSprite> ();
					temp2dSprite.gameObject.SetActive (true);
					temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("active", "sold"));
					temp2dSprite = null;
				}
			}
		} else if (type == 2 && mlist_pwr_details != null) {
			for (int i = 0; i < mlist_pwr_details.Count; i++) {
				if (mlist_pwr_details [i].ch_status > 0 && mlist_pwr_details [i].ch_id != id) {
					temp2dSprite = power_container.FindChild ("power_" + mlist_pwr_details [i].ch_id).FindChild ("sold_out").GetComponent<tk2dSprite> ();
					temp2dSprite.gameObject.SetActive (true);
					temp2dSprite.spriteId = temp2dSprite.GetSpriteIdByName (temp2dSprite.CurrentSprite.name.Replace ("active", "sold"));
					temp2dSprite = null;
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the free-coins animation check and the coin total; called at startup, after a
	/// purchase and after a coin pack succeeds.
	/// </summary>
	public void update_currancy ()
	{
		if (PlayerPrefs.GetInt ("Video", 0) >= 1 && PlayerPrefs.GetInt ("Twitter_Tweet_mode", 0) >= 1 && PlayerPrefs.GetInt ("FacebookLike_mode", 0) >= 1 && PlayerPrefs.GetInt ("FacebookPost_mode", 0) >= 1 && PlayerPrefs.GetInt ("Twitter_Twitter_Follow_mode", 0) >= 1 && PlayerPrefs.GetInt ("Facebook_Invite_mode", 0) >= 1) {
			this.transform.FindChild ("inapTab").FindChild ("getFreeCoins").GetComponent<tk2dSpriteAnimator> ().enabled = false;
		}
		tk2dTextMesh temp2dTextmesh = this.transform.FindChild ("txt_coins").GetComponent<tk2dTextMesh> ();
		// Zero is handled separately and always reads "0 Coins".
		if (Constants.coins == 0) {
			temp2dTextmesh.text = "0 Coins";
			temp2dTextmesh.Commit ();
		} else {
			// "#,##0" uses the current culture's separators, unlike the invariant prices, for
			// example 1234567 gives "1,234,567 Coins" under an English culture; Commit pushes the
			// new text to the mesh.
			temp2dTextmesh.text = Constants.coins.ToString ("#,##0") + " Coins";
			temp2dTextmesh.Commit ();
		}
	}

	/// <summary>
	/// The Gesture events are static, so leaving these subscribed would keep calling into an
	/// inactive shop.
	/// </summary>
	void OnDisable ()
	{
		Gesture.onTouchDownE -= this.OnTouch;
		Gesture.onTouchUpE -= this.OnTouchUp;
		Gesture.onMouse1UpE -= this.OnTouchUp;
		Gesture.onDraggingE -= HandleonDraggingE;
	}
}
