using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class WWWFormWithChecksum : WWWForm
{
	const string salt = "DigIt";

	string values = "";

	public new void AddField(string fieldName, string value)
	{
		base.AddField(fieldName, value);
		values += value;
	}

	public void AddField(string fieldName, int i)
	{
		AddField(fieldName, i.ToString());
	}

	// The checksum field: MD5 of the values added, in order, and the salt
	public void AddChecksum()
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(values + salt));
		base.AddField("checksum", System.Convert.ToHexString(hash).ToLower());
	}
}
