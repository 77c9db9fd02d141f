/*
 * Fills one hero info panel from the hero table: name, title, level and grade stars. The panel is
 * shown for a valid hero ID and hidden for an unknown one. EmptyHeroSlot hides it without clearing
 * its fields.
 */
using UnityEngine;

public class HeroBG_Slot : MonoBehaviour
{
    public UILabel _labelHeroName;
    public UISprite[] _starIcons;
    public UILabel _labelHeroLevel;

    public UITable _gradeRoot;
    public UITable _titleRoot;
    public UILabel _labelHeroTitle;

    GameObject _heroObj;
    /// <summary>
    /// Stores -1 until a valid hero is set. It is kept when the slot is emptied.
    /// </summary>
    int _heroID = -1;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    /// <summary>
    /// If the hero ID is not in the table, the panel is hidden and its labels keep their old text.
    /// </summary>
    public void SetHeroSlot(int heroID, int level)
    {
        HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroID);
        if (heroTableData != null)
        {
            _labelHeroName.gameObject.SetActive(true);
            _labelHeroName.text = heroTableData.Name;
            _labelHeroTitle.text = heroTableData.Title;
            _labelHeroLevel.text = level.ToString();

            // Activates the first Grade star icons: Grade 3 with 5 icons turns on icons 0–2 and
            // off icons 3–4.
            for (int i = 0; i < _starIcons.Length; ++i)
            {
                if (i < heroTableData.Grade)
                {
                    _starIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    _starIcons[i].gameObject.SetActive(false);
                }
            }

			_heroID = heroID;
				
			if( gameObject.activeSelf == false )
				Show();

			// Star visibility and title length change the children's layout, so both tables
			// reposition after the panel is shown.
			_gradeRoot.repositionNow = true;
            _titleRoot.repositionNow = true;
        }
        else
        {
            Hide();
        }
    }

    public void EmptyHeroSlot()
    {
		Hide();
    }
}
