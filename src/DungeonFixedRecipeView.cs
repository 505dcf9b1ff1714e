/*
 * Shows how many of each fixed evolution recipe the player holds, in a panel with five tabs of
 * three levels each. Awake resolves the fifteen count labels and the close button by child path.
 * Start then waits for the recipe data to load and writes each count into its label. Clicking
 * close removes the whole panel.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class DungeonFixedRecipeView : MonoBehaviour {

	private UILabel knifeCube_Lv1;
	private UILabel knifeCube_Lv2;
	private UILabel knifeCube_Lv3;

	private UILabel gunCube_Lv1;
	private UILabel gunCube_Lv2;
	private UILabel gunCube_Lv3;

	private UILabel cannonCube_Lv1;
	private UILabel cannonCube_Lv2;
	private UILabel cannonCube_Lv3;

	private UILabel gloryBook_Lv1;
	private UILabel gloryBook_Lv2;
	private UILabel gloryBook_Lv3;

	private UILabel knowledge_Lv1;
	private UILabel knowledge_Lv2;
	private UILabel knowledge_Lv3;

	private GameObject close_Button;

	void Awake () {
		// Each child is looked up by its exact name. A renamed or missing child makes FindChild
		// return null, and the chained access then throws.
		close_Button = transform.FindChild("CloseButton").gameObject;
		UIEventListener.Get(close_Button).onClick = ClickClose;

		// Every tab uses the same path, Tab/LvNSprite/NumLabel, for its three level labels.
		Transform KnifeCubeTab = transform.FindChild("KnifeCubeTab").transform;
		knifeCube_Lv1 = KnifeCubeTab.FindChild("Lv1Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		knifeCube_Lv2 = KnifeCubeTab.FindChild("Lv2Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		knifeCube_Lv3 = KnifeCubeTab.FindChild("Lv3Sprite").FindChild("NumLabel").GetComponent<UILabel>();

		Transform GunCubeTab = transform.FindChild("GunCubeTab").transform;
		gunCube_Lv1 = GunCubeTab.FindChild("Lv1Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		gunCube_Lv2 = GunCubeTab.FindChild("Lv2Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		gunCube_Lv3 = GunCubeTab.FindChild("Lv3Sprite").FindChild("NumLabel").GetComponent<UILabel>();

		Transform CannonCubeTab = transform.FindChild("CannonCubeTab").transform;
		cannonCube_Lv1 = CannonCubeTab.FindChild("Lv1Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		cannonCube_Lv2 = CannonCubeTab.FindChild("Lv2Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		cannonCube_Lv3 = CannonCubeTab.FindChild("Lv3Sprite").FindChild("NumLabel").GetComponent<UILabel>();

		Transform GloryTab = transform.FindChild("GloryTab").transform;
		gloryBook_Lv1 = GloryTab.FindChild("Lv1Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		gloryBook_Lv2 = GloryTab.FindChild("Lv2Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		gloryBook_Lv3 = GloryTab.FindChild("Lv3Sprite").FindChild("NumLabel").GetComponent<UILabel>();

		Transform KnowledgeTab = transform.FindChild("KnowledgeTab").transform;
		knowledge_Lv1 = KnowledgeTab.FindChild("Lv1Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		knowledge_Lv2 = KnowledgeTab.FindChild("Lv2Sprite").FindChild("NumLabel").GetComponent<UILabel>();
		knowledge_Lv3 = KnowledgeTab.FindChild("Lv3Sprite").FindChild("NumLabel").GetComponent<UILabel>();
	}

	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the labels keep their prefab text until
	/// GetRecipeData finishes. Awake has already filled the label fields by then.
	/// </summary>
	IEnumerator Start () {
		//進化レシピ取得
		yield return StartCoroutine(EvolutionDataManager.Ins.GetRecipeData());

		// Recipe IDs run from 7401xx to 7405xx for the five tabs in order, and the last digit
		// gives the level; for example, 740203 is the gun cube Lv3. SingleOrDefault yields the
		// count type's default when the player lacks that recipe, and throws if myRecipeList holds
		// the same ID twice.
		knifeCube_Lv1.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740101).Select(r => r.recipe_count).SingleOrDefault().ToString();
		knifeCube_Lv2.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740102).Select(r => r.recipe_count).SingleOrDefault().ToString();
		knifeCube_Lv3.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740103).Select(r => r.recipe_count).SingleOrDefault().ToString();

		gunCube_Lv1.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740201).Select(r => r.recipe_count).SingleOrDefault().ToString();
		gunCube_Lv2.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740202).Select(r => r.recipe_count).SingleOrDefault().ToString();
		gunCube_Lv3.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740203).Select(r => r.recipe_count).SingleOrDefault().ToString();

		cannonCube_Lv1.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740301).Select(r => r.recipe_count).SingleOrDefault().ToString();
		cannonCube_Lv2.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740302).Select(r => r.recipe_count).SingleOrDefault().ToString();
		cannonCube_Lv3.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740303).Select(r => r.recipe_count).SingleOrDefault().ToString();

		gloryBook_Lv1.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740401).Select(r => r.recipe_count).SingleOrDefault().ToString();
		gloryBook_Lv2.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740402).Select(r => r.recipe_count).SingleOrDefault().ToString();
		gloryBook_Lv3.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740403).Select(r => r.recipe_count).SingleOrDefault().ToString();

		knowledge_Lv1.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740501).Select(r => r.recipe_count).SingleOrDefault().ToString();
		knowledge_Lv2.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740502).Select(r => r.recipe_count).SingleOrDefault().ToString();
		knowledge_Lv3.text = EvolutionDataManager.Ins.myRecipeList.Where(r => r.recipe_id == 740503).Select(r => r.recipe_count).SingleOrDefault().ToString();
	}

	//閉じるボタンを押した時
	void ClickClose (GameObject go) {
		// Disabling the collider stops a second tap from firing this handler again, because
		// Destroy only takes effect at the end of the frame.
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		// Destroying the panel root also removes the child objects that hold the labels and the
		// button.
		Destroy(gameObject);
	}
}
