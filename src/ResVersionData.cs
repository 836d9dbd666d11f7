using UnityEngine;

/// <summary>
/// Resource version data kept in its own "ResVersionData" store.
/// </summary>
public class ResVersionData : IJsonData<ResVersionData>
{
	public ResVersionData()
	{
		InitData("ResVersionData",CopyToPersistentWhenExist:true);
	}

	/// <summary>
	/// 资源版本Code
	/// </summary>
	/// <returns>The version code.</returns>
	public int GetResVerCode()
	{
		// Parsed from text, so a non-numeric stored value throws FormatException.
		return int.Parse(GetProperty("resVerCode").ToString());
	}

	/// <summary>
	/// 设置资源版本Code
	/// </summary>
	/// <param name="code">Code.</param>
	public void SetResVerCode(int code)
	{
		// Written in memory only; nothing here saves.
		SetProperty("resVerCode", code);
	}

	/// <summary>
	/// 获取资源版本Name
	/// </summary>
	/// <returns>The version name.</returns>
	public string GetResVerName()
	{
		return GetProperty("resVerName").ToString();
	}

	/// <summary>
	/// 设置资源版本Name
	/// </summary>
	/// <param name="verName">Ver name.</param>
	public void SetResVerName(string verName)
	{
		SetProperty("resVerName", verName);
	}
}
