/*
 * Keeps the app-wide GameData, writes it to and reads it from PlayerPrefs as a hand-built JSON
 * string, applies the sound setting, and starts Google Play billing. SaveData and LoadData share
 * one flat key scheme, with every value stored as a quoted string that LoadData turns back into an
 * int. LoadData also copies the weapon indices into this class's own fields. Start sets up billing
 * and, one second later, queries the purchase inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MgrApp : Singleton<MgrApp> {

	public GameData	gameData;
	
	public bool		bContinueGame = false;	//-- 전에 코인을 이용해 계속하기를 했는지 판단하기 위한 변수
	
	/// <summary>
	/// Copies of the saved weapon choices; LoadData refreshes them only when the matching key is
	/// present, and SaveData writes gameData's fields, not these.
	/// </summary>
	public int 		indexMainWeaponType = 1;
	public int 		indexSubWeaponType = 0;


 

	void Start () {
		bContinueGame = false;
		// An existing GameData is kept, so data loaded before Start survives it.
		if(gameData == null) gameData = new GameData();




		#region GoogleProduce
		
		// GoogleIAB.init 함수는 충분한 시간을 두고, 적어도 하루에 한번은 실행시키시는 것이 권장됩니다.
		// GoogleIAB 클래스를 실행하려면 먼저 base64EncodedPublicKey 를 추가해야합니다. base64EncodedPublicKey 를 가져오는 방법은 출처 문서에 기재되어 있습니다.
		// https://developer.android.com/google/play/billing/billing_integrate.html#billing-unity-studio for Unity Studio Developers
		// https://developer.android.com/google/play/billing/billing_integrate.html#billing-unity-nonstudio for Non-Unity Studio Developers
		// http://docs.unity3d.com/ScriptReference/Application-identifier.html

		string key = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
		Prime31.GoogleIAB.init( key );
		Debug.Log("GoogleIAB.init");


		// The inventory query runs one second after init, through CheckIAPItemCo, instead of in
		// the same frame.
		StartCoroutine(CheckIAPItemCo());		

		#endregion



	}

	IEnumerator CheckIAPItemCo()
	{
		yield return new WaitForSeconds(1.0f);
		CheckIAPItem();		
	}

	public void SaveData()
	{
		if(gameData == null) gameData = new GameData();

		int i = 0;
        // Keys are flat strings such as gameData.cityItems[2], and each number is quoted, so
        // LoadData must read them back as strings.
        string jsonString = "{ ";
		jsonString += "\"gameData\":"; 
		jsonString += " {" + "\"gameData.state\":\"" + gameData.state.ToString() + "\"";
		jsonString += ", \"gameData.currentDay\":\"" + gameData.currentDay.ToString() + "\"";
		jsonString += ", \"gameData.currentCity\":\"" + gameData.currentCity.ToString() + "\"";
		jsonString += ", \"gameData.indexMainWeaponType\":\"" + gameData.indexMainWeaponType.ToString() + "\"";
		jsonString += ", \"gameData.indexSubWeaponType\":\"" + gameData.indexSubWeaponType.ToString() + "\"";
		jsonString += ", \"gameData.coin\":\"" + gameData.coin.ToString() + "\"";
		jsonString += ", \"gameData.health\":\"" + gameData.health.ToString() + "\"";
		jsonString += ", \"gameData.bullet\":\"" + gameData.bullet.ToString() + "\"";
		jsonString += ", \"gameData.armor\":\"" + gameData.armor.ToString() + "\"";
		jsonString += ", \"gameData.hunger\":\"" + gameData.hunger.ToString() + "\"";
		jsonString += ", \"gameData.bomb\":\"" + gameData.bomb.ToString() + "\"";
		jsonString += ", \"gameData.sound\":\"" + gameData.sound.ToString() + "\"";

		// Five slots per array, matching GameData's array length; a longer array would lose its
		// extra slots here.
		for (i = 0; i < 5; i++)
		{ 
			jsonString += ", \"gameData.cityItems[" + i.ToString() + "]\":\"" + gameData.cityItems[i].ToString() + "\"";
		}
		for (i = 0; i < 5; i++)
		{ 
			jsonString += ", \"gameData.statLevel[" + i.ToString() + "]\":\"" + gameData.statLevel[i].ToString() + "\"";
		}
		jsonString += "}, ";
		jsonString += "}";
		PlayerPrefs.SetString("GameData", jsonString);		
		// ExistData follows state, so only a save of a game in progress offers Continue.
		PlayerPrefs.SetInt("ExistData", gameData.state);
		Debug.Log("SaveData " + jsonString);
	}

	public void LoadData()
	{
		Debug.Log("LoadData");
		if(gameData == null) gameData = new GameData();
		string jsonString = PlayerPrefs.GetString("GameData","Empty");
		
		// With no save yet, the current data is written at once so later loads find a save, and
		// nothing is parsed.
		if(jsonString == "Empty")
		{
			SaveData();
			return;
		}
		Debug.Log(jsonString);
		
		
		// The gameData entry must be a nested object, as SaveData writes it, or jsonData is null.
		Dictionary<string, object> jsonAll = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		Dictionary<string, object> jsonData = jsonAll["gameData"] as Dictionary<string, object>;
		
		string str;
		object obj = null;
		// A missing key leaves the field as it was; a value that is not an integer string makes
		// int.Parse throw and stops the load at that field.
		if(jsonData.TryGetValue("gameData.state", out obj))
		{
			str = obj as string;
			gameData.state= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.currentDay", out obj))
		{
			str = obj as string;
			gameData.currentDay= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.currentCity", out obj))
		{
			str = obj as string;
			gameData.currentCity= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.indexMainWeaponType", out obj))
		{
			str = obj as string;
			gameData.indexMainWeaponType= int.Parse(str);

			indexMainWeaponType = gameData.indexMainWeaponType;
		}
		if(jsonData.TryGetValue("gameData.indexSubWeaponType", out obj))
		{
			str = obj as string;
			gameData.indexSubWeaponType= int.Parse(str);

			indexSubWeaponType = gameData.indexSubWeaponType;
		}
		if(jsonData.TryGetValue("gameData.coin", out obj))
		{
			str = obj as string;
			gameData.coin= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.health", out obj))
		{
			str = obj as string;
			gameData.health= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.bullet", out obj))
		{
			str = obj as string;
			gameData.bullet= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.armor", out obj))
		{
			str = obj as string;
			gameData.armor= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.hunger", out obj))
		{
			str = obj as string;
			gameData.hunger= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.bomb", out obj))
		{
			str = obj as string;
			gameData.bomb= int.Parse(str);
		}
		if(jsonData.TryGetValue("gameData.sound", out obj))
		{
			str = obj as string;
			gameData.sound= int.Parse(str);
		}
		
		
		int i;
		// Keep 5 in step with GameData's array length and with SaveData's loops.
		for(i=0 ; i<5 ; i++)		//--level 은 도시 개수만큼만
		{
			if(jsonData.TryGetValue("gameData.cityItems[" + i.ToString() + "]", out obj))
			{
				str = obj as string;
				gameData.cityItems[i] = int.Parse(str);
			}
			if(jsonData.TryGetValue("gameData.statLevel[" + i.ToString() + "]", out obj))
			{
				str = obj as string;
				gameData.statLevel[i] = int.Parse(str);
			}
		}
	}
	public void SetSound()
	{
		if(gameData == null) return;
		// Only 0 mutes; any other value, such as 2, gives full volume.
		if(gameData.sound == 0)
		{
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
	}



	public void CheckIAPItem()
	{
		// Queries ownership of the single item_removead product.
		var skus = new string[] { "item_removead" };
		Prime31.GoogleIAB.queryInventory(skus);
	}

	public void PurchaseProduct(string _id)
	{
		// Passes the id straight to the billing plugin; the purchase result does not come back
		// through this method.
		Prime31.GoogleIAB.purchaseProduct( _id );
	}




}
