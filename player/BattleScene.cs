// The player's stand-in for what the game's MainScene sets on the puzzle battle (a Unity asset, not
// written here): the board's size and spacing, the six bubble templates of stBubbleEX and the UI
// camera the board reads touches through. The UI is laid out in a 720 x 1280 frame centred on the
// camera (the board's own numbers: bubbles drop from 1280 above, the board spans y -50 to -630).
using UnityEngine;

public static class BattleScene
{
    /// <summary>Half the UI frame's height: the UI camera's orthographic size (world units are UI pixels).</summary>
    public const float UIHalfHeight = 640f;

    /// <summary>The board: 6 columns of 5 rows, 116 apart, its top edge at y -50 (BubbleArea).</summary>
    public static void Place(Component c)
    {
        // the result panel's own clip, whose end starts the experience gauge (data/clip_events.txt)
        if (c is ResultPanelControl)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = "ResultPanel_in";
            c.animation.clip = clip;
        }
        // the menu's gold and rune sprites, where the drops of a killed enemy fly (EnemyControl finds them by tag)
        if (c is MenuAreaControl)
            foreach (string sprite in new[] { "MoneySpr", "RuneSpr" })
                c.transform.Find(sprite).gameObject.tag = sprite;
        mg_puzzle_cross board = c as mg_puzzle_cross;
        if (board == null) return;
        board.GameUI = board.transform;   // the battle's UI root, where the tutorial's area goes
        board.mapCountX = 6;
        board.mapCountY = 5;
        board.BubbleGap_x = 116f;
        board.BubbleGap_y = 116f;
        board.mapStartPosX = -290f;
        board.mapStartPosY = -108f;
        board.OddRowGap = 0f;
        board.BubbleburstTime = 0.3f;
        board.BubbleMoveTime = 0.2f;
        board.BubbleRefillTimeGap = 0.05f;
        board.BubbleRefillTime = 0.5f;
        // bubble kinds 1..6, each a template sprite waiting off the screen
        board.stBubbleEX = new st_Bubble[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject template = Engine.Placeholder("Bubble" + (i + 1));
            template.transform.parent = board.transform;
            template.transform.localPosition = new Vector3(3000f, 0f, 0f);
            // the bubble's effects (special, burst) are sprites of its children: added before its own sprite
            template.GetComponent<ball_controller>();
            st_Bubble bubble = new st_Bubble();
            bubble.mAttribute = i + 1;
            bubble.BubbleBaseImg = template.GetComponent<tk2dAnimatedSprite>();
            bubble.BubbleImg = template.GetComponent<UISprite>();
            board.stBubbleEX[i] = bubble;
        }
        if (GameObject.Find("UICamera") == null)
        {
            Camera cam = Engine.Placeholder("UICamera").GetComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = UIHalfHeight;
        }
    }
}
