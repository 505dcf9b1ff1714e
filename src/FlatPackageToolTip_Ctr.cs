/*
 * Shows a short-lived tool tip with the time left on whichever flat packages are active, then
 * removes itself. Awake compares each expiry date in the user data with the current time, chooses
 * which of the two tool tips to show, and fills their labels. Start schedules destruction after
 * four seconds, and tapping either backdrop closes it sooner.
 */
using UnityEngine;
using System.Collections;

public class FlatPackageToolTip_Ctr : MonoBehaviour {

	private GameObject frugal_obj;
	private GameObject fat_obj;
	
	private GameObject CloseButton_Frugal;
	private GameObject CloseButton_Fat;
	
	private UILabel frugal_Label;
	private UILabel fat_Label;

	void Awake(){
		
		frugal_obj  = gameObject.transform.FindChild("Main").FindChild("FrugalFlat_ToolTip").gameObject;
		frugal_Label = frugal_obj.transform.FindChild("TitleAndRemainTime_Label").GetComponent<UILabel>();

		CloseButton_Frugal = frugal_obj.transform.FindChild("Back_Spr").gameObject;
		UIEventListener.Get(CloseButton_Frugal).onClick = Click_Close;
		
		fat_obj     = gameObject.transform.FindChild("Main").FindChild("FatFlat_ToolTip").gameObject;
		fat_Label  = fat_obj.transform.FindChild("TitleAndRemainTime_Label").GetComponent<UILabel>();

		CloseButton_Fat    = fat_obj.transform.FindChild("Back_Spr").gameObject;
		UIEventListener.Get(CloseButton_Fat).onClick    = Click_Close;

		// Only frugal is active, so the fat tip is hidden. Each label is written up to three
		// times, from coarse to fine, and the last matching unit wins. For example, 100 minutes
		// left first writes days, then hours as 2, and stops there because 100 is over 60.
		if((System.DateTime.Now < UserDataManager.Ins.userData.frugal_flat) && (UserDataManager.Ins.userData.fat_flat < System.DateTime.Now)){
			fat_obj.SetActive(false);

			System.TimeSpan result = UserDataManager.Ins.userData.frugal_flat - System.DateTime.Now;
			frugal_Label.text = "알뜰 정액 패키지 [F02020](" + result.TotalDays.ToString("N0") + "일 남음)";

			if(result.TotalHours <= 24){
				frugal_Label.text = "알뜰 정액 패키지 [F02020](" + result.TotalHours.ToString("N0") + "시간 남음)";
			}
			if(result.TotalMinutes <= 60){
				frugal_Label.text = "알뜰 정액 패키지 [F02020](" + result.TotalMinutes.ToString("N0") + "분 남음)";
			}
		}
		else if((System.DateTime.Now < UserDataManager.Ins.userData.fat_flat) && (UserDataManager.Ins.userData.frugal_flat < System.DateTime.Now)){
			frugal_obj.SetActive(false);
			// When shown alone, the fat tip moves to local y of -38; in the both-active branch it
			// keeps its prefab position.
			fat_obj.transform.localPosition = new Vector3(0, -38);

			System.TimeSpan result = UserDataManager.Ins.userData.fat_flat - System.DateTime.Now;
			fat_Label.text = "고급 정액 패키지 [F02020](" + result.TotalDays.ToString("N0") + "일 남음)";

			if(result.TotalHours <= 24){
				fat_Label.text = "고급 정액 패키지 [F02020](" + result.TotalHours.ToString("N0") + "시간 남음)";
			}
			if(result.TotalMinutes <= 60){
				fat_Label.text = "고급 정액 패키지 [F02020](" + result.TotalMinutes.ToString("N0") + "분 남음)";
			}

		}
		else if((System.DateTime.Now < UserDataManager.Ins.userData.fat_flat) && (System.DateTime.Now < UserDataManager.Ins.userData.frugal_flat)){

			System.TimeSpan result = UserDataManager.Ins.userData.frugal_flat - System.DateTime.Now;
			frugal_Label.text = "알뜰 정액 패키지 [F02020](" + result.TotalDays.ToString("N0") + "일 남음)";

			if(result.TotalHours <= 24){
				frugal_Label.text = "알뜰 정액 패키지 [F02020](" + result.TotalHours.ToString("N0") + "시간 남음)";
			}
			if(result.TotalMinutes <= 60){
				frugal_Label.text = "알뜰 정액 패키지 [F02020](" + result.TotalMinutes.ToString("N0") + "분 남음)";
			}

			System.TimeSpan result2 = UserDataManager.Ins.userData.fat_flat - System.DateTime.Now;
			fat_Label.text = "고급 정액 패키지 [F02020](" + result2.TotalDays.ToString("N0") + "일 남음)";

			if(result2.TotalHours <= 24){
				fat_Label.text = "고급 정액 패키지 [F02020](" + result2.TotalHours.ToString("N0") + "시간 남음)";
			}
			if(result2.TotalMinutes <= 60){
				fat_Label.text = "고급 정액 패키지 [F02020](" + result2.TotalMinutes.ToString("N0") + "분 남음)";
			}
		}
		else{
			// Neither package is active, so the labels keep their prefab text, and Start still
			// destroys the object after four seconds.
			return;
		}
	}

	void Start(){
		StartCoroutine(Destroy_After_4_Second());
	}

	/// <summary>
	/// If Click_Close destroys the object first, this coroutine stops with it, so the Destroy here
	/// never runs twice.
	/// </summary>
	IEnumerator Destroy_After_4_Second(){

		yield return new WaitForSeconds(4.0f);
		Destroy(gameObject);		
	}

	/// <summary>
	/// Both backdrops share this handler, so either one closes the whole tool tip.
	/// </summary>
	void Click_Close(GameObject go){
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		Destroy(gameObject);
	}
}
