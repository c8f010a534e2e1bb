using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PositionCamera : MonoBehaviour
{ 

     private void Start()
    {
        // Reference resolution is 800x480 at 30 pixels per unit; 480 / 5 / 30 gives an
        // orthographic size of 3.2 units.
        float targetWidth = 800;
        float targetHeight = 480;
        int PPU = 30;
        //ScreenHeight / targetHeight in unity units, can convert to pixels by doing so PPU
      
        float targetaspect = targetWidth / targetHeight;
        float windowaspect = (float)Screen.width / Screen.height;
        if (windowaspect >= targetaspect) // if DynWidth/DynHeight is landscape or targetaspect is portrait
        {
            //same height as target resolution (no letter boxing)
            Camera.main.orthographicSize = (targetHeight / 5 / PPU);
        }
        else
        {
            // Narrower screens grow the size by the aspect ratio, e.g. a 4:3 window gives 1.667 /
            // 1.333 = 1.25 and a size of 4 units.
            float differenceinaspect = targetaspect / windowaspect;
            Camera.main.orthographicSize = (targetHeight / 5 / PPU) * differenceinaspect;
            //need letter boxing
        }
    }

   
}
