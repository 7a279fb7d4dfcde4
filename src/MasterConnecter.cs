/*
 * ScriptableObject containers for the game's master data tables, each holding a list of
 * serializable Param rows. Other code loads an asset with Resources.Load from an Xml/Data path and
 * walks its list. For example, DBGList scans DBGData rows by event key and DBGScript indexes
 * SceneData rows by key.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AchievementData : ScriptableObject 
{
    /// <summary>
    /// Serializable lets Unity store these rows inside the asset's list.
    /// </summary>
    [Serializable]
	public class Param
	{
        public string no;
        public string point;
        public string hint;
		public string flgName;
	}

	/// <summary>
	/// Initialised so a newly created asset starts with an empty list.
	/// </summary>
	public List<Param> list = new List<Param>();
}

public class ArchiveData : ScriptableObject 
{
    [Serializable]
    public class Param
    {
        public string key;
        public string title;
        public string contents;
        public string format;
    }

    public List<Param> list = new List<Param>();
}

public class DBGData : ScriptableObject 
{
    [Serializable]
    public class Param
    {
        /// <summary>
        /// DBGList compares this with its button key. Every row with an equal key is applied, so
        /// duplicate rows all take effect.
        /// </summary>
        public string event_key;
        /// <summary>
        /// DBGList records entries starting with "file" as archives, skips empty entries and sets
        /// the rest as item flags.
        /// </summary>
        public string[] item_flg_array;
        /// <summary>
        /// Each name is passed to SetEventFlg in array order.
        /// </summary>
        public string[] flg_array;
    }

    public List<Param> list = new List<Param>();
}

public class EventData : ScriptableObject 
{
	[Serializable]
	public class Param
	{
        public string name;
        public int no;
        public string kind;
        public string content;
        public string other;
	}

    public List<Param> list = new List<Param>();
}

public class EventNameData : ScriptableObject 
{
    [Serializable]
    public class Param
    {
        public string name;
        public string[] sceneArray;
        public string conditionFlg;
        public string conditionFlgInNothing;
        public string contexts;
        public int touchCount;
    }

    public List<Param> list = new List<Param>();
}

public class FlgData : ScriptableObject 
{
	[Serializable]
	public class Param
	{
        public string key;
        public int no;
		public string contents;
	}

	public List<Param> list = new List<Param>();
}

public class HintData : ScriptableObject 
{
    [Serializable]
    public class Param
    {
        public string no;
        public string content;
        public string content_en;
        public string stage;
    }

    public List<Param> list = new List<Param>();
}

public class ItemData : ScriptableObject 
{
	[Serializable]
	public class Param
	{
        public string key;
		public string contents;
        public string name;
        public string[] usedEventArray;
        public string matchItem;
        public string matchedItemName;
        public bool isDeleteInMatch;
        public string matchedEvent;
	}
	public List<Param> list = new List<Param>();
}

public class PlaceData : ScriptableObject
{
	[Serializable]
	public class Param
	{
        public string key;
		public string name;
	}
	public List<Param> list = new List<Param>();
}

public class SceneData : ScriptableObject 
{
	[Serializable]
	public class Param
	{
        /// <summary>
        /// DBGScript.SetList uses this as a dictionary key, so it must be unique across rows.
        /// </summary>
        public string key;
        public int no;
        public int fov;
        public string spriteInfo;
        public int cameraRotate;
		/// <summary>
		/// Shown as the label text of each debug list button.
		/// </summary>
		public string contents;
        public string touchPrefabName;
        public string eventPrefabFolder;
        public string roomName;
        public string eventKey;
        public string conditionFlg;
        public string bgmName;
        public float bgmVol;
        public bool isTitleEvent;
	}

	public List<Param> list = new List<Param>();
}
