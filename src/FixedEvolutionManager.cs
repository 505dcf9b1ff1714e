/*
 * Drives the card evolution screen in two modes. Fixed evolution evolves a base card using a
 * material card plus recipe items, and synthesis turns batches of ten of a material into one of
 * the next level. UpdateBaseCardInfo is the entry point: it shows the chosen base card, switches
 * to fixed mode, clears synthesis state and starts a coroutine that reloads the player's recipe
 * items, then draws owned/needed counts for the matching recipe condition. The tab buttons switch
 * modes, and isMaterialSynthesize decides what the shared confirm button does in ExcuteEvolution.
 * Fixed mode runs CrExcuteEvolution's rule checks before opening a confirm popup, while synthesis
 * mode shares selected_Material, selected_Material_Count, synthesizing_Count and synthesize_price
 * across slot clicks, the plus/minus buttons and CrSynthesizeMaterial.
 */
using UnityEngine;
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

using State;

public class FixedEvolutionManager : MonoBehaviour
{
	/// <summary>
	/// Two mini card views built in Awake: the base card being evolved and the material card slot.
	/// Only the material one gets a collider and a click handler.
	/// </summary>
	GameObject go_BaseCard,go_SubCard;
	/// <summary>
	/// True while the synthesis tab is active. ExcuteEvolution reads it to decide what the shared
	/// confirm button does.
	/// </summary>
	public bool isMaterialSynthesize { get; set; }
	/// <summary>
	/// Whether the material slot currently holds a card. UpdateMaterialCardInfo sets it, and
	/// ClickMaterialCard ignores clicks while it is false.
	/// </summary>
	bool isCardSet = false;
	GameObject go_EvolutionConfirm_Button;
	GameObject buttonFixedEvolution,buttonMaterialSynthesize;
	/// <summary>
	/// Hold the spawned confirm popups. CrExcuteEvolution stops early while PF_EvolutionConfirm is
	/// not null, so a second evolution popup is not stacked on the first.
	/// </summary>
	GameObject PF_EvolutionConfirm,PF_MaterialSynthesizeConfirm;
	
	
	GameObject evolutionRecipe;
	GameObject pF_CardList;
	GameObject evolutionCard;
	GameObject recipeList;
	GameObject materialSynthesize;
	GameObject gridMaterial;
	GameObject knifeCube1,knifeCube2,knifeCube3;
	GameObject gunCube1,gunCube2,gunCube3;
	GameObject cannonCube1,cannonCube2,cannonCube3;
	GameObject gloryBook1,gloryBook2,gloryBook3;
	GameObject knowledgeBook1,knowledgeBook2,knowledgeBook3;
	GameObject yellowEffect;
	GameObject synthesizing_PlusButton, synthesizing_MinusButton;
	GameObject EvolutionPrice;
	 /// <summary>
	 /// Fixed evolution cost looked up by the base card's rare_type, 0 when no row matches.
	 /// synthesize_price is the synthesis cost, recomputed on every plus or minus press.
	 /// </summary>
	 int price = 0;
	int synthesize_price = 0;
	
	/// <summary>
	/// Owned count of the selected material, parsed from its slot label. -1 means nothing is
	/// selected and is the sentinel every synthesis handler checks.
	/// </summary>
	int selected_Material_Count = -1;
	/// <summary>
	/// 1 for a spriteSlot1 material and 2 for a spriteSlot2 material. It picks the per-unit
	/// synthesis price of 10000 or 50000.
	/// </summary>
	int selected_material_level=0;
	public Model.player_card _plCard;
	
	UISprite fixedEvolutionTab,materialSynthesizeTab;
	UISprite labelBaseCard,evolutionRecipe1,evolutionRecipe2,evolutionRecipe3,evolutionRecipe4,baseMaterial;
	
	/// <summary>
	/// Recipe condition matching the current base card, found in UpdateInGetRecipeData. It is null
	/// when no row matches.
	/// </summary>
	public Model.ref_recipe_condition recipeConditon;
	GameObject baseMaterialInfoLabel;
	UISprite gainMaterial;
	UILabel labelEvolutionExplain,labelEvolutionRecipe1,labelEvolutionRecipe2,labelEvolutionRecipe3,labelEvolutionRecipe4,materialLabel;
	/// <summary>
	/// Every UILabel under the material grid, cached once in Awake. ShowMaterialCount finds the
	/// count labels in it by name.
	/// </summary>
	UILabel[] uiLabelList;
	UILabel myConsumeMaterial_TotalNum_Label;
	UILabel myConsumeMaterial_NeedNum_Label;
	UILabel myGainMaterial_Num_Label;
	
	/// <summary>
	/// Owned counts of the four recipe items required by recipeConditon. Each is 0 when the item is
	/// not owned or when recipeConditon is null.
	/// </summary>
	int  myRecipe1_Count,myRecipe2_Count,myRecipe3_Count,myRecipe4_Count;
	/// <summary>
	/// Number of results requested in synthesis. The need label shows it times NUMBER_TEN as the
	/// material consumed.
	/// </summary>
	int synthesizing_Count=0;
	
	/// <summary>
	/// Recipe id string of the chosen material, passed to the synthesis confirm popup. Null means
	/// no material is chosen.
	/// </summary>
	public string selected_Material=null;
	
	/// <summary>
	/// Finds every child widget by hierarchy path and wires the click handlers, so the named
	/// children and a PF_CardList sibling under the parent must exist when this runs. Both mini
	/// cards are instances of the shared PF_CardMini prefab, reparented and reset to zero local
	/// position and unit scale.
	/// </summary>
	void Awake()
	{
	
		evolutionCard = this.transform.FindChild("EvolutionCard").gameObject;
		materialSynthesize = this.transform.FindChild("MaterialSynthesize").gameObject;
		pF_CardList = this.gameObject.transform.parent.gameObject.transform.FindChild("PF_CardList").gameObject;

		go_BaseCard = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
		go_BaseCard.transform.parent = evolutionCard.transform.FindChild("BaseCard");
		go_BaseCard.transform.localPosition = new Vector3 (0, 0, 0);
		go_BaseCard.transform.localScale = Vector3.one;
		go_BaseCard.AddComponent<CardMiniInfoCtr>();
		go_BaseCard.AddComponent<CardMiniInfoRareCtr>();
		

		go_SubCard =  Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
		go_SubCard.transform.parent = evolutionCard.transform.FindChild("SubCard");
		go_SubCard.transform.localPosition = new Vector3 (0, 0, 0);
		go_SubCard.transform.localScale = Vector3.one;
		go_SubCard.AddComponent<CardMiniInfoCtr>();
		go_SubCard.AddComponent<CardMiniInfoRareCtr>();
		// The 102 by 114 box sets the clickable area of the material slot, the only mini card that
		// reacts to clicks.
		go_SubCard.AddComponent<BoxCollider>().size = new Vector3( 102f,114f,1f);
		UIEventListener.Get(go_SubCard).onClick = ClickMaterialCard;

		buttonFixedEvolution = transform.FindChild("ButtonFixedEvolution").gameObject;
		UIEventListener.Get(buttonFixedEvolution).onClick = ClickFixedEvolution;
		
		buttonMaterialSynthesize = this.transform.FindChild("ButtonMaterialSynthesize").gameObject;
		UIEventListener.Get(buttonMaterialSynthesize).onClick = ClickMaterialSynthesize;
		
		go_EvolutionConfirm_Button = transform.FindChild("EvolutionConfirm_Button").gameObject;
		UIEventListener.Get(go_EvolutionConfirm_Button).onClick = ExcuteEvolution;
		
		EvolutionPrice = transform.FindChild("EvolutionPrice").FindChild("Label_Price").gameObject;
		
		//fixed
		evolutionRecipe = this.transform.FindChild("EvolutionRecipe").gameObject;
		recipeList = this.transform.FindChild("RecipeList").gameObject;
		
		evolutionRecipe1 = evolutionRecipe.transform.FindChild("spriteRecipe1").gameObject.GetComponent<UISprite>();
		evolutionRecipe2 = evolutionRecipe.transform.FindChild("spriteRecipe2").gameObject.GetComponent<UISprite>();
		evolutionRecipe3 = evolutionRecipe.transform.FindChild("spriteRecipe3").gameObject.GetComponent<UISprite>();
		evolutionRecipe4 = evolutionRecipe.transform.FindChild("spriteRecipe4").gameObject.GetComponent<UISprite>();
		labelEvolutionRecipe1 = evolutionRecipe.transform.FindChild("labelRecipe1").gameObject.GetComponent<UILabel>();
		labelEvolutionRecipe2 = evolutionRecipe.transform.FindChild("labelRecipe2").gameObject.GetComponent<UILabel>();
		labelEvolutionRecipe3 = evolutionRecipe.transform.FindChild("labelRecipe3").gameObject.GetComponent<UILabel>();
		labelEvolutionRecipe4 = evolutionRecipe.transform.FindChild("labelRecipe4").gameObject.GetComponent<UILabel>();
		labelEvolutionExplain = this.transform.FindChild("labelEvolutionExplain").gameObject.GetComponent<UILabel>();
		labelBaseCard= evolutionCard.transform.FindChild("SprBase").gameObject.GetComponent<UISprite>();
		
		//material
		baseMaterial = this.transform.FindChild("MaterialSynthesize").FindChild("BaseMaterial").gameObject.GetComponent<UISprite>();
		baseMaterialInfoLabel = baseMaterial.transform.FindChild("InfoLabel").gameObject;
		gainMaterial = this.transform.FindChild("MaterialSynthesize").FindChild("GainMaterial").gameObject.GetComponent<UISprite>();
		myConsumeMaterial_TotalNum_Label = this.transform.FindChild("MaterialSynthesize").FindChild("Cunsume_Material_Numbers").FindChild("MyNumLabel").gameObject.GetComponent<UILabel>();
		myConsumeMaterial_NeedNum_Label = this.transform.FindChild("MaterialSynthesize").FindChild("Cunsume_Material_Numbers").FindChild("NeedNumLabel").gameObject.GetComponent<UILabel>();
		myGainMaterial_Num_Label = this.transform.FindChild("MaterialSynthesize").FindChild("Gain_Material_Number").FindChild("GainNumLabel").gameObject.GetComponent<UILabel>();
		

		synthesizing_PlusButton = this.transform.FindChild("MaterialSynthesize").FindChild("Gain_Material_Number").FindChild("PlusButton").gameObject;
		UIEventListener.Get(synthesizing_PlusButton).onClick = Click_SynthesizeCount_PlusButton;
		
		synthesizing_MinusButton = this.transform.FindChild("MaterialSynthesize").FindChild("Gain_Material_Number").FindChild("MinusButton").gameObject;
		UIEventListener.Get(synthesizing_MinusButton).onClick = Click_SynthesizeCount_MinusButton;
		
		gridMaterial = this.transform.FindChild("RecipeList").FindChild("spriteBG").FindChild("List").FindChild("Grid").gameObject;

		yellowEffect = gridMaterial.transform.FindChild("YellowEffect").gameObject;
				// Taken once here, so labels added to the grid afterwards are not seen by
				// ShowMaterialCount.
				uiLabelList = gridMaterial.GetComponentsInChildren<UILabel>();
		// All fifteen slots, three in each of the five rows, share ClickMaterial. That handler
		// tells them apart by the slot's own name and its parent row's name.
		knifeCube1 = gridMaterial.transform.FindChild("KnifeCube").FindChild("spriteSlot1").gameObject;
		knifeCube2 = gridMaterial.transform.FindChild("KnifeCube").FindChild("spriteSlot2").gameObject;
		knifeCube3 = gridMaterial.transform.FindChild("KnifeCube").FindChild("spriteSlot3").gameObject;
		UIEventListener.Get(knifeCube1).onClick = ClickMaterial;
		UIEventListener.Get(knifeCube2).onClick = ClickMaterial;
		UIEventListener.Get(knifeCube3).onClick = ClickMaterial;
		
		gunCube1 = gridMaterial.transform.FindChild("GunCube").FindChild("spriteSlot1").gameObject;
		gunCube2 = gridMaterial.transform.FindChild("GunCube").FindChild("spriteSlot2").gameObject;
		gunCube3 = gridMaterial.transform.FindChild("GunCube").FindChild("spriteSlot3").gameObject;
		UIEventListener.Get(gunCube1).onClick = ClickMaterial;
		UIEventListener.Get(gunCube2).onClick = ClickMaterial;
		UIEventListener.Get(gunCube3).onClick = ClickMaterial;
		
		cannonCube1 = gridMaterial.transform.FindChild("CannonCube").FindChild("spriteSlot1").gameObject;
		cannonCube2 = gridMaterial.transform.FindChild("CannonCube").FindChild("spriteSlot2").gameObject;
		cannonCube3 = gridMaterial.transform.FindChild("CannonCube").FindChild("spriteSlot3").gameObject;
		UIEventListener.Get(cannonCube1).onClick = ClickMaterial;
		UIEventListener.Get(cannonCube2).onClick = ClickMaterial;
		UIEventListener.Get(cannonCube3).onClick = ClickMaterial;
		
		gloryBook1 = gridMaterial.transform.FindChild("GloryBook").FindChild("spriteSlot1").gameObject;
		gloryBook2 = gridMaterial.transform.FindChild("GloryBook").FindChild("spriteSlot2").gameObject;
		gloryBook3 = gridMaterial.transform.FindChild("GloryBook").FindChild("spriteSlot3").gameObject;
		UIEventListener.Get(gloryBook1).onClick = ClickMaterial;
		UIEventListener.Get(gloryBook2).onClick = ClickMaterial;
		UIEventListener.Get(gloryBook3).onClick = ClickMaterial;
		
		knowledgeBook1 = gridMaterial.transform.FindChild("KnowledgeBook").FindChild("spriteSlot1").gameObject;
		knowledgeBook2 = gridMaterial.transform.FindChild("KnowledgeBook").FindChild("spriteSlot2").gameObject;
		knowledgeBook3 = gridMaterial.transform.FindChild("KnowledgeBook").FindChild("spriteSlot3").gameObject;
		UIEventListener.Get(knowledgeBook1).onClick = ClickMaterial;
		UIEventListener.Get(knowledgeBook2).onClick = ClickMaterial;
		UIEventListener.Get(knowledgeBook3).onClick = ClickMaterial;
		

		
	
		fixedEvolutionTab = buttonFixedEvolution.GetComponent<UISprite>();
		materialSynthesizeTab = buttonMaterialSynthesize.GetComponent<UISprite>();
		
		isMaterialSynthesize = false;

		
	}//Awake
	
	
	/// <summary>
	/// Entry point when a base card is chosen. It marks the card as the evolution base, redraws the
	/// base mini card, forces fixed evolution mode and clears the synthesis fields as
	/// InitMaterialCount does, but keeps the price label that UpdateEnhancePrice just set.
	/// UpdateEnhancePrice runs after UpdateCardInfo because it reads the rarity back from the base
	/// mini card.
	/// </summary>
	public void UpdateBaseCardInfo(Model.player_card cardInfo)
	{
		_plCard = cardInfo;
		cardInfo.cardDeckInState = State.CARDDECK_LIST.BASECARD_EVOLUTION;
		go_BaseCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(cardInfo);
		go_BaseCard.GetComponent<CardMiniInfoRareCtr>().UpdateRareInfo();
		
		evolutionRecipe.SetActive(true);
		yellowEffect.SetActive(false);
		ClickFixedEvolutionExe();
		UpdateEnhancePrice();
		// EvolutionType is fixed here as well as in ClickFixedEvolutionExe, so fixed mode holds
		// before any recipe data arrives.
		CardDeckDataManager.Ins.EvolutionType = State.EVOLUTION_TYPE.FIXED_EVOLUTION;
		
		fixedEvolutionTab.spriteName = "book_tab_1_on";
		materialSynthesizeTab.spriteName = "book_tab_1_b";
		labelEvolutionExplain.text = Message.Ins.FIXED_EVOLUTION_EXPLAIN;
		fixedEvolutionTab.depth = 2;
		materialSynthesizeTab.depth = 1;
		
		//material Init
		baseMaterial.spriteName = "evolution_card_box";
		baseMaterialInfoLabel.SetActive(true);
		gainMaterial.spriteName = "evolution_card_box";
		myConsumeMaterial_TotalNum_Label.text = "0";
		myConsumeMaterial_NeedNum_Label.text = "0";
		myGainMaterial_Num_Label.text = "0";
		synthesizing_Count = 0;
		selected_Material_Count = -1;
		synthesize_price = 0;
		selected_Material = null;


		
		// Started last so the screen is already in fixed mode while the recipe data loads. The
		// counts are drawn only when the coroutine resumes.
		StartCoroutine( UpdateInGetRecipeData( ) );


	}
	/// <summary>
	/// Waits for the recipe item reload, then picks the single condition with the base card's
	/// attribute and current rarity whose origin_rare equals the third digit of origin_id. For
	/// example, origin_id 123456 gives Substring(2,1) = "3", so origin_rare must be 3; origin_id
	/// needs at least three digits. SingleOrDefault gives null when no row matches and throws if
	/// two rows match.
	/// </summary>
	IEnumerator UpdateInGetRecipeData( ) 
	{
		yield return StartCoroutine( GetRecipeData ( ) );
		recipeConditon = InitGameManager.Ins.data_ref_recipe_condition.Where( r => r.attribute == go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.attribute && r.origin_rare == int.Parse(go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.origin_id.ToString().Substring(2,1)) && r.current_rare == go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.rare_type ).SingleOrDefault();
		
		// The null check sits inside the filter, so each count becomes 0 instead of throwing when
		// no condition was found. SingleOrDefault on the int projection also gives 0 when the
		// player owns none of that item.
		myRecipe1_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe1_id).Select( r=> r.recipe_count).SingleOrDefault();
		myRecipe2_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe2_id).Select( r=> r.recipe_count).SingleOrDefault();
		myRecipe3_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe3_id).Select( r=> r.recipe_count).SingleOrDefault();
		myRecipe4_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe4_id).Select( r=> r.recipe_count).SingleOrDefault();
		
		if (recipeConditon != null)
		{
			// A recipe id of 0 marks an unused slot, whose icon and label are made fully
			// transparent.
			evolutionRecipe1.alpha = labelEvolutionRecipe1.alpha = recipeConditon.recipe1_id != 0 ? 1f : 0f;
			evolutionRecipe2.alpha = labelEvolutionRecipe2.alpha = recipeConditon.recipe2_id != 0 ? 1f : 0f;
			evolutionRecipe3.alpha = labelEvolutionRecipe3.alpha = recipeConditon.recipe3_id != 0 ? 1f : 0f;
			evolutionRecipe4.alpha = labelEvolutionRecipe4.alpha = recipeConditon.recipe4_id != 0 ? 1f : 0f;
			if(recipeConditon.recipe1_id != 0 )
			{
				evolutionRecipe1.spriteName = recipeConditon.recipe1_id.ToString();
				// Shows owned/needed; for example, owning 2 of 5 gives "2/5" with the icon greyed
				// to 85,85,85. At 5 or more owned the icon is drawn white again.
				labelEvolutionRecipe1.text =  myRecipe1_Count + "/" + recipeConditon.recipe1_count ;
				if(myRecipe1_Count<( recipeConditon.recipe1_count))
				{
					evolutionRecipe1.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe1.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe1.alpha = 0f;
			}
			
			if(recipeConditon.recipe2_id != 0 )
			{
				evolutionRecipe2.spriteName = recipeConditon.recipe2_id.ToString();
				labelEvolutionRecipe2.text =  myRecipe2_Count + "/" + recipeConditon.recipe2_count ;
				if(myRecipe2_Count<( recipeConditon.recipe2_count))
				{
					evolutionRecipe2.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe2.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe2.alpha = 0f;
			}
			
			if(recipeConditon.recipe3_id != 0 )
			{
				evolutionRecipe3.spriteName = recipeConditon.recipe3_id.ToString();
				labelEvolutionRecipe3.text =  myRecipe3_Count + "/" + recipeConditon.recipe3_count ;
				if(myRecipe3_Count<( recipeConditon.recipe3_count))
				{
					evolutionRecipe3.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe3.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe3.alpha = 0f;
			}
			
			
			if(recipeConditon.recipe4_id != 0 )
			{
				evolutionRecipe4.spriteName = recipeConditon.recipe4_id.ToString();
				labelEvolutionRecipe4.text =  myRecipe4_Count + "/" + recipeConditon.recipe4_count ;
				if(myRecipe4_Count<( recipeConditon.recipe4_count))
				{
					evolutionRecipe4.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe4.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe4.alpha = 0f;
			}
		}
		else
		{
			// With no condition found, the recipe slots keep whatever they displayed before.
			print ("진화 레시피가 없습니다");
			yield break;
		}
		
		
	}
	
	/// <summary>
	/// Waits for EvolutionDataManager to reload myRecipeList, then rewrites the fifteen grid count
	/// labels from it. SelectMaterial later parses those labels, so they must be filled before a
	/// slot is clicked.
	/// </summary>
	public IEnumerator GetRecipeData ()
	{
		
		yield return StartCoroutine( EvolutionDataManager.Ins.GetRecipeData ());
		ShowMaterialCount();
	}
	
	
	
	
	
	
	/// <summary>
	/// Fills the material slot, or empties it when given null, which also sets isCardSet false.
	/// StateClear and ClickMaterialCard use the null form.
	/// </summary>
	public void UpdateMaterialCardInfo(Model.player_card cardInfo)
	{
		if(cardInfo != null)
		{
			isCardSet = true;
		} else {
			isCardSet = false;
		}
		
		go_SubCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(cardInfo);
		go_SubCard.GetComponent<CardMiniInfoRareCtr>().UpdateRareInfo();
		
		
		
	}
	
	void UpdateEnhancePrice()
	{
		// Reads rarity from the base mini card, so UpdateCardInfo must already have given it a
		// card.
		int rare_type = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.rare_type;
		
		// A missing row gives 0, and a duplicate row makes SingleOrDefault throw.
		price = InitGameManager.Ins.data_Ref_evolutionPrice.Where( r => r.rare_type == rare_type).Select( r=> r.price ).SingleOrDefault();;
		
		// N0 formats with group separators and no decimals, e.g. 30000 as "30,000" under an
		// English culture.
		EvolutionPrice.GetComponent<UILabel>().text = price.ToString("N0"); ;
	}
	
	
	
	/*Button - materialSynthesize */
	void ClickMaterialSynthesize(GameObject  go)
	{
		// Switches to synthesis mode. It raises the synthesis tab by depth, hides the evolution
		// card and recipe panels, shows the material grid, and moves the card list to y -1040,
		// compared with -40 in fixed mode.
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		isMaterialSynthesize = true;
		labelEvolutionExplain.text = Message.Ins.MATERIAL_SYNTHESIZE_EXPLAIN;
		
		fixedEvolutionTab.spriteName = "book_tab_1_b";
		materialSynthesizeTab.spriteName = "book_tab_1_on";
		fixedEvolutionTab.depth = 1;
		materialSynthesizeTab.depth = 2;
		go_EvolutionConfirm_Button.transform.FindChild("Label").GetComponent<UILabel>().text = "합성하기";
		evolutionRecipe.SetActive(false);
		evolutionCard.SetActive(false);
		recipeList.SetActive(true);
		
		
		// Returns the material list scroll view to its start each time the tab opens.
		recipeList.transform.FindChild("spriteBG").FindChild("List").gameObject.GetComponent<UIScrollView>().ResetPosition();		                                     
		pF_CardList.transform.localPosition = new Vector3(200f, -1040f , 0f);
		materialSynthesize.SetActive(true);
		EvolutionPrice.GetComponent<UILabel>().text = "0";
		
		
		// Reloads the recipe items so the grid counts are current. The coroutine completes after
		// this method has returned.
		StartCoroutine( GetRecipeData( ) );		
		
		
		// The price label shows the synthesis cost instead of the evolution cost while this tab is
		// open.
		EvolutionPrice.GetComponent<UILabel>().text = synthesize_price.ToString("N0");
		
		// Sets the arrow sprites. No material is selected yet at this point, so the plus and minus
		// buttons only show a popup until one is picked.
		MinusButtonAble(false);
		PlusButtonAble(false);
		

		
		
	}
	
	
	/*Button - fixedEvolution */
	public void ClickFixedEvolution(GameObject  go)
	{
		
		// Clears any synthesis selection first, then restores fixed mode, the card list position
		// and the evolution price.
		InitMaterialCount();
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		ClickFixedEvolutionExe();
		EvolutionPrice.GetComponent<UILabel>().text =price.ToString("N0"); ;
		
		
		pF_CardList.transform.localPosition = new Vector3(200f, -40f, 0);
		
		UpdateEnhancePrice();
		
		// Counts come from the cached myRecipeList without reloading it, unlike
		// UpdateInGetRecipeData. They use the recipeConditon found for the current base card.
		myRecipe1_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe1_id).Select( r=> r.recipe_count).SingleOrDefault();
		myRecipe2_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe2_id).Select( r=> r.recipe_count).SingleOrDefault();
		myRecipe3_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe3_id).Select( r=> r.recipe_count).SingleOrDefault();
		myRecipe4_Count = EvolutionDataManager.Ins.myRecipeList.Where( r =>recipeConditon != null && r.recipe_id == recipeConditon.recipe4_id).Select( r=> r.recipe_count).SingleOrDefault();
		
		if (recipeConditon != null)
		{
			// Uses the same per-slot drawing as UpdateInGetRecipeData, but leaves the icon alpha
			// as that method set it.
			if(recipeConditon.recipe1_id != 0 )
			{
				evolutionRecipe1.spriteName = recipeConditon.recipe1_id.ToString();
				labelEvolutionRecipe1.text =  myRecipe1_Count + "/" + recipeConditon.recipe1_count ;
				if(myRecipe1_Count<( recipeConditon.recipe1_count))
				{
					evolutionRecipe1.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe1.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe1.alpha = 0f;
			}
			
			print ("====================" + recipeConditon.recipe2_id);
			if(recipeConditon.recipe2_id != 0 )
			{
				print ("myRecipe2_Count"+myRecipe2_Count);
				evolutionRecipe2.spriteName = recipeConditon.recipe2_id.ToString();
				labelEvolutionRecipe2.text =  myRecipe2_Count + "/" + recipeConditon.recipe2_count ;
				if(myRecipe2_Count<( recipeConditon.recipe2_count))
				{
					evolutionRecipe2.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe2.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe2.alpha = 0f;
			}
			
			if(recipeConditon.recipe3_id != 0 )
			{
				print ("myRecipe3_Count"+myRecipe3_Count);
				evolutionRecipe3.spriteName = recipeConditon.recipe3_id.ToString();
				labelEvolutionRecipe3.text =  myRecipe3_Count + "/" + recipeConditon.recipe3_count ;
				if(myRecipe3_Count<( recipeConditon.recipe3_count))
				{
					evolutionRecipe3.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe3.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe3.alpha = 0f;
			}
			
			
			if(recipeConditon.recipe4_id != 0 )
			{
				print ("myRecipe4_Count"+myRecipe4_Count);
				evolutionRecipe4.spriteName =recipeConditon.recipe4_id.ToString();
				labelEvolutionRecipe4.text =  myRecipe4_Count + "/" + recipeConditon.recipe4_count ;
				if(myRecipe4_Count<( recipeConditon.recipe4_count))
				{
					evolutionRecipe4.color	 = new Color32(85,85,85,255);
				}
				else
				{
					evolutionRecipe4.color	 = new Color32(255,255,255,255);
				}
			}
			else
			{
				labelEvolutionRecipe4.alpha = 0f;
			}
		}
		else
		{
			print ("진화 레시피가 없습니다");
			return;
		}
	}
	
	/// <summary>
	/// Puts the shared widgets into fixed evolution state. It hides the synthesis grid and
	/// highlight, shows the base card and recipe panel, clears isMaterialSynthesize, and sets
	/// EvolutionType, which CrExcuteEvolution checks before comparing recipe counts.
	/// </summary>
	public void ClickFixedEvolutionExe()
	{
		
		yellowEffect.SetActive(false);
		
		materialSynthesize.SetActive(false);
		recipeList.SetActive(false);
		
		evolutionCard.SetActive(true);
		evolutionRecipe.SetActive(true);
		isMaterialSynthesize = false;
		CardDeckDataManager.Ins.EvolutionType = State.EVOLUTION_TYPE.FIXED_EVOLUTION;
		
		
		fixedEvolutionTab.spriteName = "book_tab_1_on";
		materialSynthesizeTab.spriteName = "book_tab_1_b";
		labelEvolutionExplain.text = Message.Ins.FIXED_EVOLUTION_EXPLAIN;
		fixedEvolutionTab.depth = 2;
		materialSynthesizeTab.depth = 1;
		go_EvolutionConfirm_Button.transform.FindChild("Label").GetComponent<UILabel>().text = "진화하기";
	}
	
	void ExcuteEvolution (GameObject go)
	{
		// The collider is off while the request is dispatched by mode. CrExcuteEvolution yields on
		// its first step, so the enable at the end of this method runs before that coroutine's
		// checks; its own branches enable the button again later.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(!isMaterialSynthesize)
		{
			StartCoroutine(CrExcuteEvolution(go));
			// The slot is marked empty as soon as an evolution attempt starts, so
			// ClickMaterialCard ignores clicks afterwards.
			isCardSet = false;
		}
		else if (isMaterialSynthesize)
		{
			CrSynthesizeMaterial(go);
		}
		
		go.GetComponent<BoxCollider>().enabled = true;
		
	}
	
	//도감합성
	void CrSynthesizeMaterial(GameObject go)
	{
		// Runs synchronously and checks in order: a material must be chosen, then the price must
		// be above 0, which needs at least one plus press at level 1 or 2. Last, the player's luna
		// must cover the price; otherwise the shop is offered.
		if(selected_Material==null)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MATERIAL_NO_SELECTED, null);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		else if(synthesize_price <= 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MATERIAL_NO_COUNT, null);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		else if (UserDataManager.Ins.userData.luna < (synthesize_price))
		{
			PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LUNA, ShopDataManager.Ins.LoadShopForLuna);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		else
		{
			// Spawns the synthesis confirm popup under the top panel and passes it the material
			// id, cost and count. The local selection is cleared right after, since those values
			// have already been handed over.
			PF_MaterialSynthesizeConfirm =  Instantiate(PrefabManager.Ins.PF_MaterialSynthesizeConfirm) as GameObject;
			PF_MaterialSynthesizeConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
			PF_MaterialSynthesizeConfirm.transform.localPosition = Vector3.zero;
			PF_MaterialSynthesizeConfirm.transform.localScale = new Vector3(1f,1f,1f);
			
			MaterialSynthesizeConfrimCrt materialSynthesizeConfrimCrt = PF_MaterialSynthesizeConfirm.AddComponent<MaterialSynthesizeConfrimCrt>();
			materialSynthesizeConfrimCrt.UpdateConfirmCtr(selected_Material,synthesize_price,synthesizing_Count);
			
			InitMaterialCount();
			PlusButtonAble(false);
			MinusButtonAble(false);
			
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
	}
	
	
	//카드 진화
	IEnumerator CrExcuteEvolution (GameObject go)
	{
		
		// Refreshes the player's card data before reading the two mini cards. It then rejects, in
		// order: a missing card, a base rare_type of 6 or more, a material card in a deck, cards
		// below max level, differing rarities, base enhance_cnt below 5, and material enhance_cnt
		// below 5. Every rejection after the first goes through StateClear, which also empties the
		// material slot.
		yield return StartCoroutine(UserDataManager.Ins.CoGetPlayerCardHistory());
		Model.player_card baseCardInfo = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo;
		Model.player_card materialCardInfo = go_SubCard.GetComponent<CardMiniInfoCtr>()._cardInfo;
		
		if (baseCardInfo == null || materialCardInfo == null)
		{
			
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CARDDECK_EXCEPTION_NOCARD, null);
			go_EvolutionConfirm_Button.GetComponent<BoxCollider>().enabled = true;
			yield break;
		}
		else if(baseCardInfo.rare_type >= 6)
		{
			StateClear(Message.Ins.EVOLUTION_EXCEPTION_3);
			
			yield break;
		}
		else if ( materialCardInfo.cardDeckInState == CARDDECK_LIST.INDECK)
		{
			StateClear(Message.Ins.EVOLUTION_EXCEPTION_2);
			yield break;
		}
		
		// maxLevel depends on the base card's rarity and enhance count, and applies to both cards.
		int maxLevel = CardDeckDataManager.Ins.GetCardMaxLevel( baseCardInfo.rare_type, baseCardInfo.enhance_cnt);
		if ( baseCardInfo.card_level < maxLevel ||
		         materialCardInfo.card_level < maxLevel)
		{
			// The five listed card ids are exempt from this level rule and from the material
			// enhance rule below. For any other material, either card under maxLevel rejects, with
			// maxLevel placed before the message text.
			if(materialCardInfo.card_id != 120631 && materialCardInfo.card_id != 120632 && materialCardInfo.card_id != 120633 && materialCardInfo.card_id != 120634 && materialCardInfo.card_id != 120635) {
				// 큐브는 상관 없다..
				
				string warningMessage = maxLevel + Message.Ins.EVOLUTION_EXCEPTION_1;
				
				StateClear(warningMessage);
				yield break;
			}
		}
		
		if (baseCardInfo.rare_type != materialCardInfo.rare_type)
		{
			StateClear(Message.Ins.EVOLUTION_EXCEPTION_5);
			yield break;
		}
		else if (baseCardInfo.enhance_cnt <5 )
		{
			StateClear(Message.Ins.EVOLUTION_EXCEPTION_4);
			yield break;
		}
		
		else if( materialCardInfo.enhance_cnt <5 && materialCardInfo.card_id != 120631 && materialCardInfo.card_id != 120632 && materialCardInfo.card_id != 120633 && materialCardInfo.card_id != 120634 && materialCardInfo.card_id != 120635)
		{
			StateClear(Message.Ins.EVOLUTION_EXCEPTION_6);
			yield break;
		}
		/*진화가능 진화가격 보유 자금이 넉넉치 않을때 다이얼로그 띄우기.*/
		if (UserDataManager.Ins.userData.luna < price)
		{
			PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LUNA,ShopDataManager.Ins.LoadShopForLuna);
			yield break;
		}
		
		/*재확인 다이얼로그 띄우기 */
		if (PF_EvolutionConfirm != null)
		{
			yield break;
		}
		else 
		{
			// Depends on recipeConditon from UpdateInGetRecipeData. All four owned counts must
			// reach their required counts, and a slot whose required count is 0 always passes.
			if (CardDeckDataManager.Ins.EvolutionType == State.EVOLUTION_TYPE.FIXED_EVOLUTION)
			{
				if (myRecipe1_Count < recipeConditon.recipe1_count || 
				    myRecipe2_Count < recipeConditon.recipe2_count || 
				    myRecipe3_Count < recipeConditon.recipe3_count || 
				    myRecipe4_Count < recipeConditon.recipe4_count)
				{
					StateClear(Message.Ins.FIXED_EVOLUTION_NO_RECIPE);
					yield break;
				}
			}
			
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FIXEDEVOLUTION_EQUIPMENT_WARNING, null);
			
			// The CARD_SELECT object marks the chosen material in the card list. Its parent's
			// evolutionSelectIndex is advanced before the marker is destroyed, as StateClear also
			// does.
			GameObject.FindGameObjectWithTag("CARD_SELECT").gameObject.transform.parent.gameObject.GetComponent<CardDeckListCardCtr>().evolutionSelectIndex++;
			Destroy (GameObject.FindGameObjectWithTag("CARD_SELECT").gameObject);
			
			PF_EvolutionConfirm =  Instantiate(PrefabManager.Ins.PF_EvolutionConfirm) as GameObject;
			PF_EvolutionConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
			PF_EvolutionConfirm.transform.localPosition = Vector3.zero;
			PF_EvolutionConfirm.transform.localScale = new Vector3(1f,1f,1f);
			EvolutionConfirmCtr evolutionConfirmCtr = PF_EvolutionConfirm.AddComponent<EvolutionConfirmCtr>();
			evolutionConfirmCtr.UpdateConfirmCtr(baseCardInfo, materialCardInfo);
			
			
			// Once the confirm popup has the card data, the base card leaves its evolution-base
			// state.
			baseCardInfo.cardDeckInState = State.CARDDECK_LIST.NONE;
			
			go.GetComponent<BoxCollider>().enabled = true;
		}
		
		
	}
	
	/// <summary>
	/// Common rejection path. It shows the message, advances evolutionSelectIndex on the
	/// CARD_SELECT marker's parent, empties the material slot, destroys the marker and re-enables
	/// the confirm button. The tag is looked up twice, so the marker must still exist at both
	/// lookups.
	/// </summary>
	void StateClear(string exceptionMessage){
		PopUpManager.Instance.displayerPopup_ReadyToTouch(exceptionMessage, null);
		
		GameObject.FindGameObjectWithTag("CARD_SELECT").transform.parent.gameObject.GetComponent<CardDeckListCardCtr>().evolutionSelectIndex++;
		
		UpdateMaterialCardInfo(null);
		Destroy (GameObject.FindGameObjectWithTag("CARD_SELECT").gameObject);
		
		go_EvolutionConfirm_Button.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Matches each cached grid label by name against fifteen fixed recipe ids, five rows of three
	/// levels, and writes the player's count. The count is 0 when that id is absent from
	/// myRecipeList, and labels with other names are left untouched.
	/// </summary>
	public void ShowMaterialCount()
	{
		foreach (UILabel label in uiLabelList)
		{
			if(label.name.Equals("knife1_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740101).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("knife2_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740102).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("knife3_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740103).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("gun1_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740201).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("gun2_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740202).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("gun3_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740203).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("cannon1_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740301).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("cannon2_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740302).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("cannon3_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740303).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("glory1_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740401).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("glory2_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740402).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("glory3_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740403).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("knowledge1_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740501).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("knowledge2_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740502).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
			if(label.name.Equals("knowledge3_labelCount"))
			{
				label.text = EvolutionDataManager.Ins.myRecipeList.Where( r =>r.recipe_id == 740503).Select( r=> r.recipe_count).SingleOrDefault().ToString();
			}
		}
	}
	
	/// <summary>
	/// Removes the card from the material slot, doing nothing while isCardSet is false. The list
	/// manager resets that card_uid's state, the "&lt;uid&gt;select" marker object is destroyed if
	/// it exists, and the slot is cleared.
	/// </summary>
	void ClickMaterialCard(GameObject go)
	{
		if(!isCardSet)
		{
			return;
		}
		else
		{
			go.GetComponent<BoxCollider>().enabled = false;
			int tmpUid =go.GetComponent<CardMiniInfoCtr>()._cardInfo.card_uid;
			
			CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.InitCardState(tmpUid);
			if (GameObject.Find(tmpUid.ToString()+ "select") != null)
			{
				Destroy (GameObject.Find(tmpUid.ToString()+ "select"));
			}
			
			UpdateMaterialCardInfo(null);
			
			isCardSet = false;
			
			go.GetComponent<BoxCollider>().enabled = true;
		}
	}
	/// <summary>
	/// Raises synthesizing_Count by one, capped both by NUMBER_TEN and by how many batches of ten
	/// the owned count covers. Taking NUMBER_TEN as 10 with 35 owned, presses move the count 0, 1,
	/// 2, 3; at 3, 3*10+10 = 40 &gt; 35, so the arrow is set off and the next press returns at the
	/// first check, leaving 3 results using 30. The price is count times 10000 at level 1 or 50000
	/// at level 2, so 3 at level 1 costs 30000.
	/// </summary>
	void Click_SynthesizeCount_PlusButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		// These early exits leave the counter unchanged and play no sound. With no selection (-1)
		// both checks are skipped, so the popup below can be shown.
		if(selected_Material_Count!= -1 && ((synthesizing_Count *10) +ConstValue.NUMBER_TEN > selected_Material_Count) )
		{
			go.GetComponent<BoxCollider>().enabled = true;
			
			return;
		}
		else if (selected_Material_Count!= -1 && synthesizing_Count >=ConstValue.NUMBER_TEN)
		{
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		
		else
		{
			StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		}
		
		if(selected_Material_Count ==-1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MATERIAL_NO_SELECTED, null);
			go.GetComponent<BoxCollider>().enabled = true;
			
			return;
		}
		
		synthesizing_Count++;
		
		//변종가능한 수량을 넘었는지
		if (synthesizing_Count >= ConstValue.NUMBER_ELEVEN)
		{
			PlusButtonAble(false);
			
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		
		//가진 수량을 넘었는지
		if(selected_Material_Count!= -1 && synthesizing_Count >=ConstValue.NUMBER_TEN)
		{
			PlusButtonAble(false);
		}
		
		if(selected_Material_Count!= -1 && ((synthesizing_Count *10) +ConstValue.NUMBER_TEN > selected_Material_Count) )
		{
			PlusButtonAble(false);
		}
		
		if( synthesizing_MinusButton.GetComponent<BoxCollider>().enabled == false &&
		   synthesizing_Count< ConstValue.NUMBER_TEN &&
		   (synthesizing_Count *ConstValue.NUMBER_TEN) +ConstValue.NUMBER_TEN > selected_Material_Count)
		{
			PlusButtonAble(true);
		}
		
		// Any count above 0 allows a decrease, so minus is offered.
		MinusButtonAble(true);
		
		// Gain label shows the count, and the need label shows the count times NUMBER_TEN.
		myGainMaterial_Num_Label.text = Convert.ToString(synthesizing_Count);
		myConsumeMaterial_NeedNum_Label.text = Convert.ToString(synthesizing_Count *ConstValue.NUMBER_TEN);
		
		//소유한 혈 수량에 따라 다른 비용 출력
		
		if(selected_material_level==1)
			synthesize_price = synthesizing_Count *10000;
		else if (selected_material_level==2)
			synthesize_price = synthesizing_Count *50000;
		
		EvolutionPrice.GetComponent<UILabel>().text = synthesize_price.ToString("N0");
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Lowers synthesizing_Count by one and redraws the labels and price with the same formulas as
	/// the plus button. Pressed at 0, the count is put back to 0 and the method returns without
	/// redrawing anything.
	/// </summary>
	void Click_SynthesizeCount_MinusButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		if(selected_Material_Count ==-1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MATERIAL_NO_SELECTED, null);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		
		synthesizing_Count--;
		if (synthesizing_Count <=-1)
		{
			
			synthesizing_Count = 0;
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		
		
		// Reaching 0 leaves nothing to decrease, so the minus arrow is set off.
		if(selected_Material_Count!= -1 &&  0>= synthesizing_Count )
		{
			MinusButtonAble(false);
		}
		
		// A decrease always leaves room under the cap, so plus is offered again.
		if (synthesizing_Count >= 0)
		{
			PlusButtonAble(true);
		}
		
		myGainMaterial_Num_Label.text = Convert.ToString(synthesizing_Count);
		myConsumeMaterial_NeedNum_Label.text = Convert.ToString(synthesizing_Count*ConstValue.NUMBER_TEN);
		
		//소유한 혈 수량에 따라 다른 비용 출력
		
		if(selected_material_level==1)
			synthesize_price = synthesizing_Count *10000;
		else if (selected_material_level==2)
			synthesize_price = synthesizing_Count *50000;
		
		
		
		EvolutionPrice.GetComponent<UILabel>().text = synthesize_price.ToString("N0");
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Places the highlight over the clicked slot. x is copied from the slot, and y comes from its
	/// row in steps of -130: -130 for KnifeCube down to -650 for KnowledgeBook. An unknown row
	/// leaves y at 0.
	/// </summary>
	void YelloEffectPositioning(GameObject go)
	{
		float AXIS_X=0f;
		float AXIS_Y=0f;
		
		AXIS_X = go.transform.localPosition.x;
		
		if(go.transform.parent.name == "KnifeCube")
		{
			AXIS_Y = -130f ;
		}
		else if(go.transform.parent.name == "GunCube")
		{
			AXIS_Y = -260f ;
		}
		else if(go.transform.parent.name == "CannonCube")
		{
			AXIS_Y = -390f ;
		}
		else if(go.transform.parent.name == "GloryBook")
		{
			AXIS_Y =-520f ;
		}
		else if(go.transform.parent.name == "KnowledgeBook")
		{
			AXIS_Y =-650f;
		}
		
		yellowEffect.transform.localPosition = new Vector3( AXIS_X, AXIS_Y, 0);
	}
	
	void ClickMaterial(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// spriteSlot3 in any row only shows the MATERIAL_MAX_LEVEL popup and selects nothing.
		if(go.gameObject.name == "spriteSlot3")
		{
			
			
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MATERIAL_MAX_LEVEL, null);
			return;
		}
		
		// After SelectMaterial, fewer than NUMBER_TEN owned clears the selection again; this
		// includes -1 when the click matched no known slot. Otherwise the highlight moves onto the
		// slot and only the plus arrow is set on.
		SelectMaterial(go);
		
		//재료감옥에 10개도 없을때
		if (selected_Material_Count <ConstValue.NUMBER_TEN)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MATERIAL_SHORTAGE, null);
			InitMaterialCount();
			
			PlusButtonAble(false);
			MinusButtonAble(false);
			return;
		}
		//minus버튼은 안보이게.
		MinusButtonAble(false);
		yellowEffect.SetActive(true);
		YelloEffectPositioning(go);
	}
	
	/// <summary>
	/// Starts from a cleared state, then sets level, material id and sprites from the row name and
	/// slot name. spriteSlot1 picks the row's 01 id and shows the 02 id as the result; spriteSlot2
	/// picks 02 and shows 03. The owned count is parsed from the slot's count label filled by
	/// ShowMaterialCount, e.g. KnifeCube spriteSlot2 reads knife2_labelCount.
	/// </summary>
	void SelectMaterial(GameObject go)
	{
		InitMaterialCount();
		
		if(go.transform.parent.name == "KnifeCube")
		{
			if(go.name == "spriteSlot1")
			{
				selected_material_level = 1;
				selected_Material = "740101";
				baseMaterial.spriteName = "740101";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740102";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("knife1_labelCount").GetComponent<UILabel>().text);
			}
			else if(go.name == "spriteSlot2")
			{
				selected_material_level = 2;
				selected_Material = "740102";
				baseMaterial.spriteName = "740102";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740103";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("knife2_labelCount").GetComponent<UILabel>().text);
			}
		}
		else if(go.transform.parent.name == "GunCube")
		{
			if(go.name == "spriteSlot1")
			{
				selected_material_level = 1;
				selected_Material = "740201";
				baseMaterial.spriteName = "740201";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740202";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("gun1_labelCount").GetComponent<UILabel>().text);
			}
			else if(go.name == "spriteSlot2")
			{
				selected_material_level = 2;
				selected_Material = "740202";
				baseMaterial.spriteName = "740202";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740203";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("gun2_labelCount").GetComponent<UILabel>().text);
			}
		}
		else if(go.transform.parent.name == "CannonCube")
		{
			if(go.name == "spriteSlot1")
			{
				selected_material_level = 1;
				selected_Material = "740301";
				baseMaterial.spriteName = "740301";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740302";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("cannon1_labelCount").GetComponent<UILabel>().text);
			}
			else if(go.name == "spriteSlot2")
			{
				selected_material_level = 2;
				selected_Material = "740302";
				baseMaterial.spriteName = "740302";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740303";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("cannon2_labelCount").GetComponent<UILabel>().text);
			}
		}
		else if(go.transform.parent.name == "GloryBook")
		{
			if(go.name == "spriteSlot1")
			{
				selected_material_level = 1;
				selected_Material = "740401";
				baseMaterial.spriteName = "740401";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740402";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("glory1_labelCount").GetComponent<UILabel>().text);
			}
			else if(go.name == "spriteSlot2")
			{
				selected_material_level = 2;
				selected_Material = "740402";
				baseMaterial.spriteName = "740402";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740403";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("glory2_labelCount").GetComponent<UILabel>().text);
			}
		}
		else if(go.transform.parent.name == "KnowledgeBook")
		{
			if(go.name == "spriteSlot1")
			{
				selected_material_level = 1;
				selected_Material = "740501";
				baseMaterial.spriteName = "740501";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740502";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("knowledge1_labelCount").GetComponent<UILabel>().text);
			}
			else if(go.name == "spriteSlot2")
			{
				selected_material_level = 2;
				selected_Material = "740502";
				baseMaterial.spriteName = "740502";
				baseMaterialInfoLabel.SetActive(false);
				gainMaterial.spriteName = "740503";
				selected_Material_Count = Convert.ToInt32(go.transform.FindChild("knowledge2_labelCount").GetComponent<UILabel>().text);
			}
		}
		
		myConsumeMaterial_TotalNum_Label.color = new Color(255, 255, 255);
		myConsumeMaterial_TotalNum_Label.text = Convert.ToString(selected_Material_Count);
		
		// The owned total turns red when fewer than NUMBER_TEN are owned. ClickMaterial then
		// resets the selection.
		if(selected_Material_Count < ConstValue.NUMBER_TEN)
		{
			myConsumeMaterial_TotalNum_Label.color = new Color(255, 0, 0);
		}
		
		PlusButtonAble(true);
	}
	/// <summary>
	/// Returns synthesis to a no-selection state: zero counts and price, the -1 sentinel, a null
	/// material, a hidden highlight, and placeholder sprites. selected_material_level is kept, and
	/// the next SelectMaterial sets it again.
	/// </summary>
	void InitMaterialCount()
	{
		myConsumeMaterial_TotalNum_Label.text = "0";
		myConsumeMaterial_NeedNum_Label.text = "0";
		myGainMaterial_Num_Label.text = "0";
		synthesizing_Count = 0;
		selected_Material_Count = -1;
		synthesize_price = 0;
		selected_Material = null;
		yellowEffect.SetActive(false);
		
		//material Init
		baseMaterial.spriteName = "evolution_card_box";
		baseMaterialInfoLabel.SetActive(true);
		gainMaterial.spriteName = "evolution_card_box";
		
		EvolutionPrice.GetComponent<UILabel>().text = synthesize_price.ToString("N0");
	}
	
	/// <summary>
	/// Assigns the minus arrow's sprite name for either value of onoff.
	/// </summary>
	void MinusButtonAble(bool onoff)
	{
		if(onoff)
		{
			
			synthesizing_MinusButton.GetComponent<UISprite>().spriteName = "arrow_btn_1";
		}
		else if (!onoff)
		{
			synthesizing_MinusButton.GetComponent<UISprite>().spriteName = "arrow_btn_1";
		}
	}
	
	/// <summary>
	/// Assigns the plus arrow's sprite name for either value of onoff.
	/// </summary>
	void PlusButtonAble(bool onoff)
	{
		if(onoff)
		{
			
			synthesizing_PlusButton.GetComponent<UISprite>().spriteName = "arrow_btn_2";
		}
		else if (!onoff)
		{
			synthesizing_PlusButton.GetComponent<UISprite>().spriteName = "arrow_btn_2";
		}
	}
}
