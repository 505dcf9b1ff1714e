/*
 * Shows a reward recipe's icon: Start finds the single recipe whose id equals rewardType and names
 * the child sprite after that id.
 */
using UnityEngine;
using Model;
using System.Linq;

public class RewardRecipeIconCtr : MonoBehaviour
{
    private UISprite recipeIcon;
    private ref_recipe refRecipe;

    public int rewardType;

	// Use this for initialization
	void Awake()
    {
        recipeIcon = transform.FindChild("spriteBG").gameObject.GetComponent<UISprite>();
	}

    // Use this for initialization
	void Start () 
    {
        // Single throws unless exactly one recipe matches, so rewardType must be set before Start.
        refRecipe = InitGameManager.Ins.data_ref_recipe.Where(r => r.recipe_id == rewardType).Single();
        recipeIcon.spriteName = refRecipe.recipe_id.ToString();

	}

}
