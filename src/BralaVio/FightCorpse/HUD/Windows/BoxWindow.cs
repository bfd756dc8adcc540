/*
 * Lays out a frame from four corner sprites, four sliced edge sprites and a background. All of
 * them are positioned once in Awake from the inspector Width and Height, with the top-left corner
 * at the local origin. Width and Height are read only in Awake.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BoxWindow : MonoBehaviour
    {
        public UISprite top_left;
        public UISprite top_right;
        public UISprite bottom_left;
        public UISprite bottom_right;
        public UISprite top;
        public UISprite bottom;
        public UISprite left;
        public UISprite right;
        public UISprite bg;
        public int Width;
        public int Height;

        float offset;
        float boder_offset;
        void Awake()
        {
            top.type       = UIBasicSprite.Type.Sliced;
            bottom.type    = UIBasicSprite.Type.Sliced;
            left.type      = UIBasicSprite.Type.Sliced;
            right.type     = UIBasicSprite.Type.Sliced;
            top_left.gameObject.SetActive(true);
            top_right.gameObject.SetActive(true);
            bottom_left.gameObject.SetActive(true);
            bottom_right.gameObject.SetActive(true);
            top.gameObject.SetActive(true);
            bottom.gameObject.SetActive(true);
            left.gameObject.SetActive(true);
            right.gameObject.SetActive(true);

            // Sprite widths are ints, so this halves with integer division: a 41-wide corner gives
            // 20. For example, with a 40-wide corner and Width 400, offset is 20, the top-right
            // corner sits at x = 380, and the top edge is 380 wide.
            offset = top_left.width / 2;
            boder_offset = left.width;


            Vector3 pos = Vector3.zero;
            top_left.transform.localPosition = Vector3.zero;
            top_right.transform.localPosition = new Vector3(Width - offset, 0, 0);
            top.transform.localPosition = new Vector3(Width / 2 - offset / 2, offset - boder_offset - boder_offset / 2, 0);
            top.width = Width - top_left.width / 2;


            pos = top.transform.localPosition;
            // Height runs downward from the origin, so the bottom edge sits at -Height plus one
            // and a half border widths, mirroring the top edge's inset.
            pos.y = -Height + boder_offset + boder_offset / 2;
            bottom.transform.localPosition = pos;
            bottom.width = top.width;



            left.height = Height - top_left.height;
            left.transform.localPosition = new Vector3(top_left.transform.localPosition.x - offset + boder_offset + boder_offset / 2, -Height / 2, 0);


            pos = left.transform.localPosition;
            pos.x = top_right.transform.localPosition.x + offset - boder_offset - boder_offset / 2;
            right.height = left.height;
            right.transform.localPosition = pos;


            pos = top_left.transform.localPosition;
            pos.y = -Height + bottom_left.height / 2;
            bottom_left.transform.localPosition = pos;


            pos = top_right.transform.localPosition;
            pos.y = -Height + bottom_left.height / 2;
            bottom_right.transform.localPosition = pos;

            //中部黑底
            bg.transform.localPosition = new Vector3(-top_left.width / 2 + boder_offset, top_left.height / 2 - top.height, 0);
            // The background spans the frame width plus half a corner, less both side borders.
            // With Width 400, a 40-wide corner and a 10-wide border, that is 400 + 20 − 20 = 400.
            bg.width = Width + top_left.width / 2 - 2 * left.width;
            bg.height = Height + top_left.height / 2 - 2 * top.height;
        }



    }
}
