/*
 * Builds the crafting recipe table from the tab-separated text resource Data/CraftData, one recipe
 * per line, and hands it to ItemsSetup.Instance. The work is spread over several Update calls:
 * allocate recipes, allocate ingredient arrays, parse results, then parse ingredients and publish.
 * Each stage relies on the one before it, so their order cannot change.
 */
using UnityEngine;

public class DataLoader : MonoBehaviour
{
    // инициализация всех рецептов
    public CraftingRecipe[] recipes;
    private string[] strLines;
    private string[] strLine;

    int k;
    int t;
    bool started;

    void Update()
    {
        // started turns true on the 11th call, and k starts counting in that same call, so the
        // stages run on calls 20, 60, 110 and 210.
        if (!started)
        {
            t++;
            if (t > 10)
            {
                started = true;
            }
        }

        if (started)
        {
            k++;
            if (k == 10)
            {
                TextAsset textAsset = Resources.Load("Data/CraftData") as TextAsset;
                strLines = textAsset.text.Split('\n');
                recipes = new CraftingRecipe[strLines.Length];

                for (int i = 0; i < recipes.Length; i++)
                {
                    strLine = strLines[i].Split('\t');
                    recipes[i] = new CraftingRecipe();
                }
            }
            else if (k == 50)
            {
                for (int i = 0; i < strLines.Length; i++)
                {
                    strLine = strLines[i].Split('\t');

                    // A line is the result name followed by type/count pairs, so a line of 5
                    // fields holds (5-1)/2 = 2 ingredients; an odd leftover field is dropped.
                    recipes[i].ingredients = new CraftingIngredient[(strLine.Length - 1) / 2];
                }
            }
            else if (k == 100)
            {
                for (int i = 0; i < strLines.Length; i++)
                {
                    strLine = strLines[i].Split('\t');

                    // Enum.Parse throws if the first field is not an ItemType name.
                    recipes[i].result = (ItemType)System.Enum.Parse(typeof(ItemType), strLine[0]);
                }
            }

			else if (k == 200)
            {
                for (int i = 0; i < strLines.Length; i++)
                {
                    strLine = strLines[i].Split('\t');

                    for (int j = 0; j < (strLine.Length - 1) / 2; j++)
                    {
                        recipes[i].ingredients[j] = new CraftingIngredient();
                        // Ingredient j reads its type from field 2j+1 and its count from field
                        // 2j+2; for j = 1 these are fields 3 and 4.
                        recipes[i].ingredients[j].type = (ItemType)System.Enum.Parse(typeof(ItemType), strLine[j * 2 + 1]);
                        recipes[i].ingredients[j].count = int.Parse(strLine[j * 2 + 2]);
                    }
                }
                // Published only after the last stage has filled results and all ingredients.
                ItemsSetup.Instance.recipes = recipes;
            }
        }
    }
}
