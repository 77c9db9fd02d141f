/*
 * Holds the 3D hero models shown behind the UI. It has three team slots and two placement slots.
 * Each slot remembers the data code it loaded, so a repeat request for the same code reuses the
 * existing instance. Delete destroys a model, while Hide and Show only switch visibility.
 */
using UnityEngine;

public class HeroBG : MonoBehaviour
{
    public static HeroBG Instance;

    /// <summary>
    /// Parent objects for the three team models, indexed like _heroObj.
    /// </summary>
    public GameObject[] _characterSlot;
    public GameObject[] _PlaceCharacterSlot;

    /// <summary>
    /// Either null or an instantiated child of the matching slot parent. Index ranges are 0–2 here
    /// and 0–1 for the placement arrays.
    /// </summary>
    GameObject[] _heroObj = new GameObject[3];
    GameObject[] _placeHeroObj = new GameObject[2];

    /// <summary>
    /// Data code of the model last loaded per slot. Delete does not clear it, but the null check on
    /// the object forces a reload.
    /// </summary>
    string[] _heroDataCodes = new string[3];
    string[] _placeHeroDataCodes = new string[2];

	// Use this for initialization
    void Awake()
    {
        // Only the first instance becomes Instance; later ones destroy themselves.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
         Instance = this;
    }

    void Start()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads a new model when the slot is empty or its code differs. Otherwise it only reactivates
    /// the existing model, which undoes HideTeamCharacter.
    /// </summary>
    public void LoadTeamHeroCharacter(string dataCode , int idx)
    {
        if (idx < _heroObj.Length && idx < _heroDataCodes.Length)
        {
            if (_heroObj[idx] == null
            || _heroDataCodes[idx] != dataCode)
            {
                Destroy(_heroObj[idx]);
                string newPath = ResourceManager.CharacterPath() + dataCode;
                // _heroObj[idx] briefly holds the loaded prefab, then is replaced by its instance
                // placed under the slot parent.
                _heroObj[idx] = ResourceManager.Instance.RetrieveObject<GameObject>(newPath);
                _heroObj[idx] = NGUITools.AddChild(_characterSlot[idx], _heroObj[idx]);
                // Every loaded model gets a UICharacter with particle scale 200.
                UICharacter character = _heroObj[idx].AddComponent<UICharacter>();
                character.SetParticleScale(200.0f);
                _heroDataCodes[idx] = dataCode;
            }
            else
            {
                if(_heroObj[idx].gameObject.activeSelf == false)
                    _heroObj[idx].gameObject.SetActive(true);
            }
        }
    }

    public void DeleteTeamCharacter(int idx)
    {
        if (idx < _heroObj.Length && _heroObj[idx] != null)
        {
            Destroy(_heroObj[idx]);
            _heroObj[idx] = null;
        }
    }

    public void HideTeamCharacter()
    {
        for (int i = 0; i < _heroObj.Length; ++i)
        {
            if (_heroObj[i] != null&& _heroObj[i].activeSelf == true)
            {
                _heroObj[i].SetActive(false);
            }
        }
    }

    public void ShowTeamCharacter()
    {
        for (int i = 0; i < _heroObj.Length; ++i)
        {
            if (_heroObj[i] != null && _heroObj[i].activeSelf == false)
            {
                _heroObj[i].SetActive(true);
            }
        }
    }

    // 방어 진형
    public void LoadPlaceHeroCharacter(string dataCode, int idx)
    {
        if (
                (idx < _placeHeroObj.Length && _placeHeroObj[idx] == null) ||
                (idx < _placeHeroDataCodes.Length && _placeHeroDataCodes[idx] != dataCode)
           )
        {
            Destroy(_placeHeroObj[idx]);
            string newPath = ResourceManager.CharacterPath() + dataCode;
            _placeHeroObj[idx] = ResourceManager.Instance.RetrieveObject<GameObject>(newPath);
            _placeHeroObj[idx] = NGUITools.AddChild(_PlaceCharacterSlot[idx], _placeHeroObj[idx]);
            UICharacter character = _placeHeroObj[idx].AddComponent<UICharacter>();
            character.SetParticleScale(200.0f);
            _placeHeroDataCodes[idx] = dataCode;
        }
    }

    public void DeletePlaceCharacter(int idx)
    {
        if (idx < _placeHeroObj.Length && _placeHeroObj[idx] != null)
        {
            Destroy(_placeHeroObj[idx]);
            _placeHeroObj[idx] = null;
        }
    }

    /// <summary>
    /// Only switches visibility. Objects and codes stay, so ShowPlaceCharacter restores them
    /// without reloading.
    /// </summary>
    public void HidePlaceCharacter()
    {
        for (int i = 0; i < _placeHeroObj.Length; ++i)
        {
            if (_placeHeroObj[i] != null)
            {
                _placeHeroObj[i].SetActive(false);
            }
        }
    }

    public void ShowPlaceCharacter()
    {
        for (int i = 0; i < _placeHeroObj.Length; ++i)
        {
            if (_placeHeroObj[i] != null)
            {
                _placeHeroObj[i].SetActive(true);
            }
        }
    }
}
