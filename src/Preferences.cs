/*
 * Holds the game's saved settings and progress in one lazily created object whose private fields
 * mirror PlayerPrefs keys. The private constructor runs Load once, so the first read of Instance
 * copies each stored value, or its default, into memory; after that the getters read only the
 * fields. Each setter writes its field and then calls Save, which rewrites all fifteen keys and
 * flushes them. Reset wipes storage and reloads the defaults.
 */
using UnityEngine;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;

public class Preferences
{
	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run.
	/// </summary>
	private static Preferences _instance;
	private int _score;
    private int _coins;
    private int _rateUs;
	private int _unlockedAll;
	private int _freeModeVideo;
    private int _adsRemoved;
	private int _1stPack;
	private int _2ndPack;
	private int _3rdPack;


    
	/// <summary>
	/// The constructor's Load overwrites these initializers, so on a fresh install the defaults
	/// that apply are Load's second arguments. For example, _gameMode ends up 0, not 1.
	/// </summary>
	private int _levelSelected = 1;
	private int _levelUnlock = 1;
	private string _unlockedItems = "1";
	private int _itemselected = 1;
	private int _gameMode = 1;
	private int _control = 1;

	private Preferences()
	{

		Load();
	}   


	public static Preferences Instance 
	{          
		get 
		{
			if (_instance == null) 
			{
				_instance = new Preferences();
			}

			return _instance;
		}    
	}
	

	/// <summary>
	/// Each read falls back to its second argument when the key was never stored. On a first run,
	/// Level becomes 1 and Itemselected becomes 0.
	/// </summary>
	private void Load()
	{
		_levelSelected = PlayerPrefs.GetInt("level", 1);
		_levelUnlock = PlayerPrefs.GetInt("levelUnlock", 1);
		_score = PlayerPrefs.GetInt("score", 0);
        _rateUs = PlayerPrefs.GetInt("rateUs", 0);
		_control = PlayerPrefs.GetInt("control", 1);
		_coins = PlayerPrefs.GetInt ("coins", 0);
		_unlockedItems = PlayerPrefs.GetString ("unlockedItems", "0");
		_itemselected = PlayerPrefs.GetInt ("itemselected", 0);
		_unlockedAll = PlayerPrefs.GetInt ("unlockedAll", 0);
		_freeModeVideo = PlayerPrefs.GetInt ("freeModeVideo", 0);
		_adsRemoved = PlayerPrefs.GetInt ("adsRemoved", 0);
		_gameMode = PlayerPrefs.GetInt ("gameMode", 0);
		_1stPack = PlayerPrefs.GetInt ("1stPack", 0);
		_2ndPack = PlayerPrefs.GetInt ("2ndPack", 0);
		_3rdPack = PlayerPrefs.GetInt ("3rdPack", 0);
		

	}
	/// <summary>
	/// Writes every field, not just the changed one, so each property set costs a full write plus a
	/// flush.
	/// </summary>
	private void Save()
	{
		PlayerPrefs.SetInt("level", _levelSelected);
		PlayerPrefs.SetInt("levelUnlock", _levelUnlock);
		PlayerPrefs.SetInt("score", _score);
		PlayerPrefs.SetInt("rateUs", _rateUs);
		PlayerPrefs.SetInt("control", _control);
		PlayerPrefs.SetInt("coins", _coins);
		PlayerPrefs.SetString("unlockedItems",_unlockedItems);
		PlayerPrefs.SetInt("itemselected",_itemselected);
		PlayerPrefs.SetInt("unlockedAll",_unlockedAll);
		PlayerPrefs.SetInt("freeModeVideo",_freeModeVideo);
		PlayerPrefs.SetInt("adsRemoved",_adsRemoved);
		PlayerPrefs.SetInt("gameMode", _gameMode);
		PlayerPrefs.SetInt("1stPack", _1stPack);
		PlayerPrefs.SetInt("2ndPack", _2ndPack);
		PlayerPrefs.SetInt("3rdPack", _3rdPack);
		
		

		PlayerPrefs.Save();
	}

	/// <summary>
	/// DeleteAll removes every PlayerPrefs key, including keys other scripts store. Load must
	/// follow, or the fields would keep the old progress.
	/// </summary>
	public void Reset()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Load();
	}

	public bool CheckInternetConnectivity ()
	{
		// Only asks the platform whether a network route exists and contacts no server, so it can
		// return true without working internet access.
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return false;
		else
			return true;
	}


	

	public int Level
	{
		set 
		{
			_levelSelected = value;

			Save();
		}

		get
		{
			return _levelSelected;
		}
	}
	public int ThirdPack
	{
		set 
		{
			_3rdPack = value;
			
			
			Save();
		}
		
		get
		{
			return _3rdPack;
		}
	}
	public int SecondPack
	{
		set 
		{
			_2ndPack = value;
			
			
			Save();
		}
		
		get
		{
			return _2ndPack;
		}
	}
	public int FirstPack
	{
		set 
		{
			_1stPack = value;
			
			
			Save();
		}
		
		get
		{
			return _1stPack;
		}
	}
	public int GameMode
	{
		set 
		{
			_gameMode = value;
			
			
			Save();
		}
		
		get
		{
			return _gameMode;
		}
	}
	
	public int AdsRemoved
	{
		set 
		{
			_adsRemoved = value;
			
			
			Save();
		}
		
		get
		{
			return _adsRemoved;
		}
	}
	public int Coins
	{
		set 
		{
			_coins = value;
			
			
			Save();
		}
		
		get
		{
			return _coins;
		}
	}


	public int UnlockedAll
	{
		set 
		{
			_unlockedAll = value;


			Save();
		}

		get
		{
			return _unlockedAll;
		}
	}
	public int FreeModeVideo
	{
		set 
		{
			_freeModeVideo = value;
			
			
			Save();
		}
		
		get
		{
			return _freeModeVideo;
		}
	}
	public int LevelUnlock
	{
		set 
		{
			_levelUnlock = value;

			Save();
		}

		get
		{
			return _levelUnlock;
		}
	}
	
	public string UnlockedItems
	{
		set 
		{
			_unlockedItems = value;
			
			Save();
		}
		
		get
		{
			return _unlockedItems;
		}
	}
	
	public int Itemselected
	{
		set 
		{
			_itemselected = value;
			
			Save();
		}
		
		get
		{
			return _itemselected;
		}
	}
	

	public int Score
	{
		set 
		{
			_score = value;

			Save();
		}
		
		get
		{
			return _score;
		}
	}
    public int RateUs
    {
        set
        {
            _rateUs = value;

            Save();
        }

        get
        {
            return _rateUs;
        }
    }


	public int Control
	{
		set 
		{
			_control = value;

			Save();
		}

		get
		{
			return _control;
		}
	}

 


	
	/// <summary>
	/// Waits synchronously for the HTTP response, so the calling thread blocks until the server
	/// answers or the request times out.
	/// </summary>
	public bool IsInternetAvailable()
	{
		bool isConnected = false;
		
		HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("http://www.google.com");
		try {
			// A status of 200 gives true. A WebException leaves the result false, and other
			// exception types propagate to the caller.
			using(HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
				isConnected = (int)resp.StatusCode >= 200 && (int)resp.StatusCode < 299;
		} catch (WebException) {
		}
		
		return isConnected;
		
	}

}
