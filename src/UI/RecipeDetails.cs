/*
 * Shows the chosen recipe's result and, for each ingredient, the backpack count against the
 * required count, and crafts it through GameController. Show and OnEnable both refresh the text,
 * so reopening the panel picks up backpack changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Выбранный рецепт: сколько каждого ингредиента есть и сколько нужно 
/// </summary>
public class RecipeDetails : MonoBehaviour
{
	private static RecipeDetails _instance;
	public CraftingRecipe recipe;
	public Text resultText;
	public Text ingredientsText;
	public GameObject craftButton;

	public static RecipeDetails Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<RecipeDetails>();
			}
			return _instance;
		}
	}

	public void Show(CraftingRecipe craftingRecipe)
	{
		recipe = craftingRecipe;
		UpdateCount();
	}

	void OnEnable()
	{
		UpdateCount();
	}

	public void UpdateCount()
	{
		// The craft button shows only for a recipe with an ingredient list the backpack can cover;
		// this runs before the early return, so a missing recipe hides it.
		craftButton.SetActive(recipe != null && recipe.ingredients != null && RecipesWindow.CanCraft(recipe));
		if (recipe == null || recipe.ingredients == null)
		{
			return;
		}
		resultText.text = ItemsSetup.Instance.GetName(recipe.result);
		string text = "";
		foreach (CraftingIngredient ingredient in recipe.ingredients)
		{
			// For example, 3 held of 5 needed gives a line of the name followed by 3/5.
			text += ItemsSetup.Instance.GetName(ingredient.type) + " " + RecipesWindow.Count(ingredient.type) + "/" + ingredient.count + "\n";
		}
		// Drops the newline left after the last ingredient.
		ingredientsText.text = text.TrimEnd('\n');
	}

	/// <summary>
	/// Кнопка крафта: есть только когда всего хватает 
	/// </summary>
	public void Craft()
	{
		if (recipe != null && RecipesWindow.CanCraft(recipe))
		{
			GameController.Instance.CraftItem(recipe);
		}
	}
}
