/*
 * Reveals a 64×64 fog-of-war mask around the player's map position: opaque black pixels hide the
 * map and cleared pixels uncover it. LoadMask takes a stored mask or builds a fresh black one,
 * reveals the current spot and starts a timer. Update repeats the reveal every 5 s of unscaled
 * time, so it goes on while the game is paused. Each reveal converts the position through
 * GlobalToMap, clears a rounded patch and rebuilds maskSprite's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class FogOfWar : MonoBehaviour {
    const int TEXTURE_WIDTH = 64;
    const int TEXTURE_HEIGHT = 64;
    const int RECT_WIDTH = 4;
    const int RECT_HEIGHT = 4;
    const float UPDATE_TIME = 5f;
    float timer;

    public Texture2D mask;

    public Image maskTexture;
    public MapPointHolder stats;
    public Image maskSprite;

    public void CreateNewMask() {
        mask = new Texture2D(TEXTURE_WIDTH, TEXTURE_HEIGHT);
        Color[] fillColorArray = new Color[mask.GetPixels().Length];

        for (var i = 0; i < fillColorArray.Length; ++i) {
            fillColorArray[i] = new Color(0, 0, 0);
        }

        mask.SetPixels(fillColorArray);
        mask.Apply();
    }

    public void UpdateFog() {
        Vector3 playerPositionMap = stats.GlobalToMap(GameController.Instance.pltr.position);
        float mapWidth = maskSprite.GetComponent<RectTransform>().rect.width;
        float mapHeight = maskSprite.GetComponent<RectTransform>().rect.height;
        // Converts a map coordinate centred on the sprite into texture pixels as (x/width + 0.5) ×
        // 64, so x = 0 gives 32 and x = width/2 gives 64.
        int maskPositionX = Mathf.RoundToInt((((playerPositionMap.x * 2f / mapWidth) + 1f) / 2f) * TEXTURE_WIDTH);
        int maskPositionY = Mathf.RoundToInt((((playerPositionMap.y * 2f / mapHeight) + 1f) / 2f) * TEXTURE_HEIGHT);
        FillAtPoint(maskPositionX, maskPositionY);
        mask.Apply();
        maskSprite.sprite = Sprite.Create(mask, new Rect(0, 0, mask.width, mask.height), new Vector2(0.5f, 0.5f), 100);
    }

    public void LoadMask(Texture2D _mask) {
        timer = UPDATE_TIME;
        mask = _mask;
        if (mask == null) {
            CreateNewMask();
        }
        UpdateFog();
    }

    void FillAtPoint(int maskPositionX, int maskPositionY) {
        int wh = 1;
        // Clears an 8×8 square at offsets -4 to 3. The loops below add 4-pixel strips at rows +4
        // and -5 and columns +4 and -5 to round its corners. Clamping moves pixels that fall
        // outside the texture onto its border.
        for (int i = -RECT_WIDTH; i < RECT_WIDTH; i++) {
            for (int j = -RECT_HEIGHT; j < RECT_HEIGHT; j++) {
                mask.SetPixel(Mathf.Clamp(maskPositionX + i, 0, TEXTURE_WIDTH - wh), Mathf.Clamp(maskPositionY + j, 0, TEXTURE_HEIGHT - wh), Color.clear);
            }
        }

        for (int i = -RECT_WIDTH / 2; i < RECT_WIDTH / 2; i++) {
            mask.SetPixel(Mathf.Clamp(maskPositionX + i, 0, TEXTURE_WIDTH - wh), Mathf.Clamp(maskPositionY + RECT_WIDTH, 0, TEXTURE_HEIGHT - wh), Color.clear);
            mask.SetPixel(Mathf.Clamp(maskPositionX + i, 0, TEXTURE_WIDTH - wh), Mathf.Clamp(maskPositionY - RECT_WIDTH - 1, 0, TEXTURE_HEIGHT - wh), Color.clear);
        }
        for (int i = -RECT_HEIGHT / 2; i < RECT_HEIGHT / 2; i++) {
            mask.SetPixel(Mathf.Clamp(maskPositionX + RECT_WIDTH, 0, TEXTURE_WIDTH - 2), Mathf.Clamp(maskPositionY + i, 0, TEXTURE_HEIGHT - 2), Color.clear);
            mask.SetPixel(Mathf.Clamp(maskPositionX - RECT_WIDTH - 1, 0, TEXTURE_HEIGHT - 2), Mathf.Clamp(maskPositionY + i, 0, TEXTURE_HEIGHT - 2), Color.clear);
        }
    }
    void Update() {
        // The timer stays at 0 until LoadMask runs, so no periodic reveal happens before a mask
        // exists.
        if (timer > 0) {
            timer -= Time.unscaledDeltaTime;
            if (timer < 0) {
                UpdateFog();
                timer = UPDATE_TIME;
            }
        }
    }
}
