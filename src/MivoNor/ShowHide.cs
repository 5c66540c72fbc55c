/*
 * Shows two buttons whenever at least one listed menu object is active and hides them otherwise,
 * rechecking every frame.
 */
using UnityEngine;

namespace MivoNor
{
    public class ShowHide : MonoBehaviour
    {
        public GameObject[] menu;
        public GameObject btn1, btn2;

        bool isAnyMenuActive;

        // Update is called once per frame
        void Update()
        {
            // Reset each frame so the buttons follow the menus' current state.
            isAnyMenuActive = false;

            // Null entries are skipped, so an empty or all-null array hides the buttons.
            foreach (GameObject m in menu)
            {
                if (m != null)
                {
                    if (m.activeSelf)
                    {
                        isAnyMenuActive =  true;
                    }
                }
            }
            if (isAnyMenuActive)
            {
                // SetActive is called only when the state actually differs, and null buttons are
                // skipped.
                if (btn1 != null)
                {
                    if(!btn1.activeSelf)
                    {
                        btn1.SetActive(true);
                    }
                }
                if (btn2 != null)
                {
                    if (!btn2.activeSelf)
                    {
                        btn2.SetActive(true);
                    }
                }
            }
            else
            {
                if (btn1 != null)
                {
                    if (btn1.activeSelf)
                    {
                        btn1.SetActive(false);
                    }
                }
                if (btn2 != null)
                {
                    if (btn2.activeSelf)
                    {
                        btn2.SetActive(false);
                    }
                }
            }
        }
    }
}
