/*
 * Shows an exit confirmation when the Escape key (the Android back button) is released: Update
 * sets a flag, and while it is set OnGUI draws the title, message and two buttons, quitting on yes
 * and clearing the flag on no.
 */
using UnityEngine;

namespace ValleLix
{
    public class AndroidBackButtonHandler : MonoBehaviour
    {
        [Header("Exit Confirmation Dialog")]

        public string title = "Exit Game";
        public string message = "Are you sure you want to exit?";
        public string yesButton = "Yes";
        public string noButton = "No";

        /// <summary>
        /// Only the no button clears this, so further presses while the dialog is open change
        /// nothing.
        /// </summary>
        private bool showDialog;

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                showDialog = true;
            }
        }

        // The exit confirmation: yes quits, no closes it
        void OnGUI()
        {
            if (showDialog)
            {
                GUILayout.Label(title);
                GUILayout.Label(message);
                if (GUILayout.Button(yesButton))
                    Application.Quit();
                if (GUILayout.Button(noButton))
                    showDialog = false;
            }
        }
    }
}
