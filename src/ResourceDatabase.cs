using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceDatabase : MonoBehaviour {

    private static ResourceDatabase _instance;
    private Dictionary<string, Sprite> spriteDB;
    private Dictionary<string, Sprite[]> spriteArrayDB;
    private Dictionary<string, GameObject> prefabDB;
    private Dictionary<string, RuntimeAnimatorController> animatorControllerDB;
    private Dictionary<string, TextAsset> textAssetDB;
    private List<GameObject> awayMissionObjList;

    [Header("=====Sprite Resources=====")]

    public SpriteResource Background1;
    public SpriteResource Background2;
    public SpriteResource Background3;
    public SpriteResource Background4;
    public SpriteResource Background5;
    public SpriteResource Background6;
    public SpriteResource Background7;
    public SpriteResource Background8;
    public SpriteResource Background9;
    public SpriteResource Background10;
    public SpriteResource Background11;
    public SpriteResource Background12;
    public SpriteResource Background13;
    public SpriteResource Background14;
    public SpriteResource Background15;
    public SpriteResource Background16;
    public SpriteResource Background17;
    public SpriteResource Background18;
    
    [Header("====Prefab Resources====")]

    public PrefabResource ClusterComplete;
    public PrefabResource contactUs;
    public PrefabResource DailyRewards;
    public PrefabResource GameBoard;
    public PrefabResource InAppPanel;
    public PrefabResource LevelPanel;
    public PrefabResource LevelComplete;
    public PrefabResource LevelCompleteWithSilkWorm;
    public PrefabResource MapPrefab;
    public PrefabResource MainBoard;
    public PrefabResource PopUpObject;
    public PrefabResource WatchVideoPopUpObject;
    public PrefabResource shopObject;
    public PrefabResource EvenMapObject;
    public PrefabResource OddMapObject;
    public PrefabResource Adrewards;//for Ad rewards
    public PrefabResource FbLoginClusComplete;
    public PrefabResource LoadingPrefab;
    public PrefabResource InviteFriend;//added for fb login popup load from database

    public static ResourceDatabase Instance()
    {
        if(_instance == null)
        {
            _instance = GameObject.Find("ResourcesDatabase").GetComponent<ResourceDatabase>();
        } 
        return _instance;
    }

    // Use this for initialization
    void Awake()
    {
        //Adding sprite resources

        AddSpriteToDatabaseIndividually(Background1);
        AddSpriteToDatabaseIndividually(Background2);
        AddSpriteToDatabaseIndividually(Background3);
        AddSpriteToDatabaseIndividually(Background4);
        AddSpriteToDatabaseIndividually(Background5);
        AddSpriteToDatabaseIndividually(Background6);
        AddSpriteToDatabaseIndividually(Background7);
        AddSpriteToDatabaseIndividually(Background8);
        AddSpriteToDatabaseIndividually(Background9);
        AddSpriteToDatabaseIndividually(Background10);
        AddSpriteToDatabaseIndividually(Background11);
        AddSpriteToDatabaseIndividually(Background12);
        AddSpriteToDatabaseIndividually(Background13);
        AddSpriteToDatabaseIndividually(Background14);
        AddSpriteToDatabaseIndividually(Background15);
        AddSpriteToDatabaseIndividually(Background16);
        AddSpriteToDatabaseIndividually(Background17);
        AddSpriteToDatabaseIndividually(Background18);

        //Adding prefab resources

        AddPrefabToDatabaseIndividually(ClusterComplete);
        AddPrefabToDatabaseIndividually(contactUs);
        AddPrefabToDatabaseIndividually(DailyRewards);
        AddPrefabToDatabaseIndividually(GameBoard);
        AddPrefabToDatabaseIndividually(InAppPanel);
        AddPrefabToDatabaseIndividually(LevelComplete);
        AddPrefabToDatabaseIndividually(LevelCompleteWithSilkWorm);
        AddPrefabToDatabaseIndividually(LevelPanel);
        AddPrefabToDatabaseIndividually(MapPrefab);
        AddPrefabToDatabaseIndividually(MainBoard);
        AddPrefabToDatabaseIndividually(PopUpObject);
        AddPrefabToDatabaseIndividually(WatchVideoPopUpObject);
        AddPrefabToDatabaseIndividually(shopObject);
        AddPrefabToDatabaseIndividually(EvenMapObject);
        AddPrefabToDatabaseIndividually(OddMapObject);
        AddPrefabToDatabaseIndividually(Adrewards);//Added for Ad rewards panel
        AddPrefabToDatabaseIndividually(FbLoginClusComplete);
         AddPrefabToDatabaseIndividually(LoadingPrefab);
        AddPrefabToDatabaseIndividually(InviteFriend);

        //Setting the same object to not destroy on loading level
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Initializes the database if not created. Should only be called from within the class
    /// </summary>
    void InitializeDatabaseIfNotCreated()
    {
        if(spriteDB == null)
        {
            spriteDB = new Dictionary<string, Sprite>();
        }

        if(spriteArrayDB == null)
        {
            spriteArrayDB = new Dictionary<string, Sprite[]>();
        }

        if(prefabDB == null)
        {
            prefabDB = new Dictionary<string, GameObject>();
        }

        if (animatorControllerDB == null)
        {
            animatorControllerDB = new Dictionary<string, RuntimeAnimatorController>();
        }

        if(textAssetDB == null)
        {
            textAssetDB = new Dictionary<string, TextAsset>();
        }
    }

    /// <summary>
    /// Adds the sprite resource to the database individually.
    /// </summary>
    /// <param name="resource">Resource.</param>
    void AddSpriteToDatabaseIndividually(SpriteResource resource)
    {
        //First initialize the databse if not created
        InitializeDatabaseIfNotCreated();

        //Then add each sprite individually to the database
        for(int i = 0; i < resource.sprites.Length; i++)
        {
            if (!spriteDB.ContainsKey(resource.sprites[i].name)) 
            {
                spriteDB.Add(resource.sprites[i].name, resource.sprites[i]);
            }
            else
            {
                spriteDB[resource.sprites[i].name] = resource.sprites[i];
            }
        }
        
    }

    /// <summary>
    /// Adds the prefab resource to the database individually.
    /// </summary>
    /// <param name="resource">Resource.</param>
    void AddPrefabToDatabaseIndividually(PrefabResource resource)
    {
        InitializeDatabaseIfNotCreated();

        for(int i = 0; i < resource.prefabs.Length; i++)
        {
            if(!prefabDB.ContainsKey(resource.prefabs[i].name))
            {
                prefabDB.Add(resource.prefabs[i].name, resource.prefabs[i]);
            }
            else if(prefabDB.ContainsKey(resource.prefabs[i].name))
            {
                prefabDB[resource.prefabs[i].name] = resource.prefabs[i];
            }
        }
    }

    void AddAnimatorControllerToDatabaseIndividually(AnimatorControllerResource resource)
    {
        InitializeDatabaseIfNotCreated();

        for (int i = 0; i < resource.animatorControllers.Length; i++)
        {
            if (!animatorControllerDB.ContainsKey(resource.animatorControllers[i].name))
            {
                animatorControllerDB.Add(resource.animatorControllers[i].name, resource.animatorControllers[i]);
            }
            else if (animatorControllerDB.ContainsKey(resource.animatorControllers[i].name))
            {
                animatorControllerDB[resource.animatorControllers[i].name] = resource.animatorControllers[i];
            }

        }
    }

    /// <summary>
    /// Some sprites need to be loaded as individual arrays from the resource mapping method
    /// This method does so
    /// </summary>
    /// <param name="resource">Resource.</param>
    void AddSpriteToDatabaseAsArray(SpriteResource resource, string key)
    {
        InitializeDatabaseIfNotCreated();

        if(!spriteArrayDB.ContainsKey(key))
        {
            spriteArrayDB.Add(key, resource.sprites);
        }
        else
        {
            spriteArrayDB[key] = resource.sprites;
        }
    }

    void AddTextAssetsToDatabaseIndividually(TextAssetResource resource)
    {
        InitializeDatabaseIfNotCreated();

        for(int i = 0; i < resource.textAssets.Length; i++)
        {
            if(!textAssetDB.ContainsKey(resource.textAssets[i].name))
            {
                textAssetDB.Add(resource.textAssets[i].name, resource.textAssets[i]);
            }
        }
    }

    /// <summary>
    /// Method to add enemy, injuredNpc and IO prefabs to the resource database
    /// </summary>
    /// <param name="objArray"></param>
    public void AddAwayMissionObjectsToDatabase(GameObject[] objArray)
    {
        awayMissionObjList = new List<GameObject>(); //The list of prefab to be added to the database

        //Looping through the objArray to add the matching objects to the list
        for(int i = 0; i < objArray.Length;i++)
        {
            if (!awayMissionObjList.Contains(objArray[i]))
            {
                if (objArray[i].name.Contains("Enemy_") || objArray[i].name.Contains("InjuredNPC_") || objArray[i].name.Contains("IO_") || objArray[i].name.Equals("AlienPlant"))
                {
                    awayMissionObjList.Add(objArray[i]);
                }
            }
        }
        
    }

    public List<GameObject> GetAwayMissionObjects()
    {
        return awayMissionObjList;
    }

    /// <summary>
    /// For sprites which need to be updated because the sprite array is sent as the message
    /// instead of the name. This method updates the value in the spriteArrayDB
    /// If the key exists it updates. If not it will create a new one
    /// </summary>
    /// <param name="dbName">Db name.</param>
    /// <param name="spriteArray">Sprite array.</param>
    public void UpdateSpriteArrayDatabase(string dbName, Sprite[] spriteArray)
    {
        //If the name is equal to the officer icons or skin icons then the whole array is added to the sprite array database under that name

        if(dbName.Contains("officerhead") || dbName.Contains("_skin_"))
        {
            SpriteResource resource;
            resource.sprites = spriteArray;
            AddSpriteToDatabaseAsArray(resource, dbName);
        }

        // Mapping names for the background types.

        switch(dbName)
        {
            case ("dynamicTileSetForShip"):
                SpriteResource resource1;
                resource1.sprites = spriteArray;
                AddSpriteToDatabaseIndividually(resource1);
                break;

            case ("dynamicTileSetForShipPlacedRoom"):
                SpriteResource resource3;
                resource3.sprites = spriteArray;
                AddSpriteToDatabaseAsArray(resource3, "Dynamic_Tileset_1");
                break;

        }

  
    }

    public void UpdatePrefabDatabase(string dbName, GameObject[] prefabsArray)
    {
        PrefabResource resource;
        resource.prefabs = prefabsArray;
        AddPrefabToDatabaseIndividually(resource);
    }

    public void UpdateAnimatorControllerDatabase(RuntimeAnimatorController[] animatorArray)
    {
        AnimatorControllerResource resource;
        resource.animatorControllers = animatorArray;
        AddAnimatorControllerToDatabaseIndividually(resource);
    }

    public void UpdateTextAssetDatabase(TextAsset[] textAssetArray)
    {
        TextAssetResource resource;
        resource.textAssets = textAssetArray;
        AddTextAssetsToDatabaseIndividually(resource);
    }

    /// <summary>
    /// Gets the sprite.
    /// </summary>
    /// <returns>The sprite.</returns>
    /// <param name="key">Key.</param>
    public Sprite GetSprite(string key)
    {
        if (spriteDB!=null)
        {
            if (!spriteDB.ContainsKey(key))
            {
                key = "o11";
            }
        }
        return spriteDB[key];
    }

    /// <summary>
    /// Gets the sprite array. Since sprites are used as arrays, need to have different sprite array
    /// </summary>
    /// <returns>The sprite array.</returns>
    /// <param name="key">Key.</param>
    public Sprite[] GetSpriteArray(string key)
    {
        if(spriteArrayDB.ContainsKey(key))
        {
            return spriteArrayDB[key];
        }

        return null;
    }

    /// <summary>
    /// Gets the idle sprite. This method is used when creating away mission objects and only
    /// show their idle sprites
    /// </summary>
    /// <returns>The idle sprite.</returns>
    /// <param name="key">Key.</param>
    public Sprite GetIdleSprite(string key)
    {
        Sprite[] sprArray = new Sprite[0];
        Sprite idleSpr = null;

        if(spriteArrayDB.ContainsKey(key))
        {
            sprArray = spriteArrayDB[key];

            for(int i =0;i<sprArray.Length;i++)
            {
                if(sprArray[i].name.Contains("Idle"))
                {
                    idleSpr = sprArray[i];
                    break;
                }
            }
        }

        return idleSpr;
    }

    /// <summary>
    /// Gets the prefab.
    /// </summary>
    /// <returns>The prefab.</returns>
    /// <param name="key">Key.</param>
    public GameObject GetPrefab(string key)
    {
        if (prefabDB.ContainsKey(key))
        {
            return prefabDB[key];
        }

        return null;
    }

    public RuntimeAnimatorController GetAnimatorController(string key)
    {
        if (animatorControllerDB.ContainsKey(key))
        {
            return animatorControllerDB[key];
        }

        return null;
    }

    /// <summary>
    /// Gets the text asset through the db
    /// </summary>
    /// <returns>The text asset.</returns>
    /// <param name="key">Key.</param>
    public TextAsset GetTextAsset(string key)
    {
        if(textAssetDB.ContainsKey(key))
        {
            return textAssetDB[key];
        }

        return null;
    }
}
