/*
 * Opens the shared help window at this object's main/sub pair, or at 1100/1101 when the pair is
 * unset or invalid.
 */
using UnityEngine;

public class HelpEnableObject : MonoBehaviour {

    public HELPUI_HELPTYPE main_ID;
    public HELPUI_HELPTYPE sub_ID;

    public void PlayView()
    {
        if(0 < (int)main_ID && HelpUI.Instance != null)
        {
            // The sub ID must lie strictly between main and main+100: with main 1200, sub 1203 is
            // accepted, but 1200 or 1300 falls back.
            if( (int)sub_ID > (int)main_ID && (int)main_ID + 100 > (int)sub_ID )
                HelpUI.Instance.Show((int)main_ID, (int)sub_ID);
            else
                HelpUI.Instance.Show(1100, 1101);
        }
        else if(HelpUI.Instance != null)
            HelpUI.Instance.Show(1100, 1101);
    }
}
