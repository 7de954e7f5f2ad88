/*
 * Holds two lookup tables of avatar details, one for the "Good" side and one for the "Bad" side,
 * filled from a parsed Hashtable by ParseInformation and reached through one shared instance. Each
 * parse clears and rebuilds both tables, so the dictionaries the properties return always hold the
 * result of the last parse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarInformation{

    private AvatarInformation() { }
    private static AvatarInformation _instance = new AvatarInformation();

    private Dictionary<int, AvatarInfo> _avatarInfoGood = new Dictionary<int, AvatarInfo>();
    private Dictionary<int, AvatarInfo> _avatarInfoBad = new Dictionary<int, AvatarInfo>();
	
    public Dictionary<int, AvatarInfo> avatarInfoGood {
        get {
            return _avatarInfoGood;
        }
    }

    public Dictionary<int, AvatarInfo> avatarInfoBad
    {
        get
        {
            return _avatarInfoBad;
        }
    }
    
    public static AvatarInformation instance {        
        get {
            return _instance;
        }        
    }

    /// <summary>
    /// Expects "Good" and "Bad" to be ArrayLists of Hashtables, with "age" stored as a boxed int. A
    /// missing key or a value of another type makes one of the casts throw.
    /// </summary>
    public void ParseInformation(Hashtable hashTable)
    {
        _avatarInfoGood.Clear();
        ArrayList goodArray = (ArrayList) hashTable["Good"];
        for (int i = 0; i < goodArray.Count; i++)
        {
            AvatarInfo info = new AvatarInfo();

            Hashtable table = (Hashtable)goodArray[i];
            info.name = (string)table["name"];
            info.age = ((int)table["age"]).ToString();
            info.origon = (string)table["origin"];
            info.moto = (string)table["moto"];

            // Keys are one-based positions, so the first array entry is stored under key 1 and the
            // tenth under key 10.
            avatarInfoGood.Add(i+1, info);
        }

        _avatarInfoBad.Clear();
        ArrayList badArray = (ArrayList)hashTable["Bad"];
        for (int i = 0; i < badArray.Count; i++)
        {
            AvatarInfo info = new AvatarInfo();

            Hashtable table = (Hashtable)badArray[i];
            info.name = (string)table["name"];
            info.moto = (string)table["moto"];
            info.winMsg = (string)table["win"];
            info.loseMsg = (string)table["lose"];

            _avatarInfoBad.Add(i + 1, info);
        }
        
        
    }

}
