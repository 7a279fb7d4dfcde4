// Stand-in of the game's server client: it keeps the paid magatama count it is sent and answers with it.
using System.Collections;
using UnityEngine;

public class Client
{
	public delegate void Receiver(IDictionary response);

	static Client instance;
	/// <summary>The paid count the server was last told.</summary>
	public string magatamaCount;

	public static Client GetInstance()
	{
		if (instance == null) instance = new Client();
		return instance;
	}

	public void SetMagatamaCount(string count, Receiver callback)
	{
		magatamaCount = count;
		Debug.Log("[server] set magatama count " + count);
		callback(new Hashtable { { "pay_magatama", count } });
	}
}
