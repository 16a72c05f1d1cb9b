using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The game's encrypted save store. Each value is encrypted with AES and kept as Base64 text in
/// PlayerPrefs under the same key; a key never written answers the default.
/// </summary>
public static class ZDatabase {

	static readonly byte[] Clave = Encoding.UTF8.GetBytes("ZDatabase.Clave!");
	static readonly byte[] Vector = Encoding.UTF8.GetBytes("ZDatabase.Vector");

	public static void WriteEnc(string key, int value){
		WriteEnc(key, value.ToString());
	}

	public static void WriteEnc(string key, string value){
		using(Aes aes = Aes.Create()){
			byte[] datos = Encoding.UTF8.GetBytes(value);
			PlayerPrefs.SetString(key, Convert.ToBase64String(aes.CreateEncryptor(Clave, Vector).TransformFinalBlock(datos, 0, datos.Length)));
		}
	}

	public static string ReadEncString(string key){
		return Leer(key) ?? "";
	}

	public static int ReadEncInt(string key, int defecto){
		string valor = Leer(key);
		return valor == null ? defecto : int.Parse(valor);
	}

	public static bool ReadEncBool(string key, bool defecto){
		string valor = Leer(key);
		return valor == null ? defecto : valor == "1" || valor == "True";
	}

	static string Leer(string key){
		string texto = PlayerPrefs.GetString(key, null);
		if(string.IsNullOrEmpty(texto)){
			return null;
		}
		using(Aes aes = Aes.Create()){
			byte[] datos = Convert.FromBase64String(texto);
			return Encoding.UTF8.GetString(aes.CreateDecryptor(Clave, Vector).TransformFinalBlock(datos, 0, datos.Length));
		}
	}
}
