/*
 * Lists one button per recipe from ItemsSetup, tinted by whether the backpack holds enough of
 * every ingredient; clicking a button opens the recipe in RecipeDetails. Update rebuilds the
 * buttons whenever their number differs from the recipe count, and OnEnable recolours them.
 * CanCraft and Count are static helpers that RecipeDetails also uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно рецептов: кнопка на каждый рецепт, доступные подсвечены 
/// </summary>
public class RecipesWindow : MonoBehaviour
{
	private static RecipesWindow _instance;
	public GameObject recipeButtonPrefab;
	public Color availableColor = Color.white;
	public Color unavailableColor = new Color(0.5f, 0.5f, 0.5f, 1);
	private List<Button> buttons = new List<Button>();

	public static RecipesWindow Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<RecipesWindow>();
			}
			return _instance;
		}
	}

	void OnEnable()
	{
		UpdateAvailability();
	}

	// рецепты приходят от DataLoader через несколько секунд после старта
	void Update()
	{
		if (buttons.Count != ItemsSetup.Instance.recipes.Length)
		{
			UpdateAvailability();
		}
	}

	public static bool CanCraft(CraftingRecipe recipe)
	{
		// A recipe with no ingredients counts as craftable.
		foreach (CraftingIngredient ingredient in recipe.ingredients)
		{
			if (Count(ingredient.type) < ingredient.count)
			{
				return false;
			}
		}
		return true;
	}

	public static int Count(ItemType type)
	{
		InventoryItem item;
		// A type absent from the backpack counts as zero.
		return InventoryBackpack.Instance.itemsDictionary.TryGetValue(type, out item) ? item.count : 0;
	}

	/// <summary>
	/// Какие рецепты можно сделать из того, что в рюкзаке 
	/// </summary>
	public void UpdateAvailability()
	{
		CraftingRecipe[] recipes = ItemsSetup.Instance.recipes;
		// The rebuild depends on the count alone; when counts match, only the colours are
		// refreshed.
		if (buttons.Count != recipes.Length)
		{
			foreach (Button b in buttons)
			{
				Destroy(b.gameObject);
			}
			buttons.Clear();
			foreach (CraftingRecipe recipe in recipes)
			{
				Button button = Instantiate(recipeButtonPrefab).GetComponent<Button>();
				button.transform.SetParent(transform);
				button.GetComponentInChildren<Text>().text = ItemsSetup.Instance.GetName(recipe.result);
				CraftingRecipe r = recipe;
				// Each listener captures its own recipe, so every button opens the recipe it
				// shows.
				button.onClick.AddListener(() => RecipeDetails.Instance.Show(r));
				buttons.Add(button);
			}
		}
		for (int i = 0; i < recipes.Length; i++)
		{
			// Buttons and recipes share indexes, which the rebuild above keeps in step.
			buttons[i].GetComponent<Image>().color = CanCraft(recipes[i]) ? availableColor : unavailableColor;
		}
	}
}
