/*
 * Gives every test the same start and a few helpers. Abrir clears saved preferences and the static
 * time, microphone, dialog and ad settings, seeds the random generator with 7 so runs repeat, and
 * optionally loads a scene. De returns a named object's component, and Salida returns what a
 * player's commands print. Because tests share this static state, the assembly runs them one at a
 * time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens the example's scenes from a clean start, as the player would.</summary>
public static class Juego {

	public static Jugador Abrir(string escena = null){
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Microphone.toneFrequency = 0;
		MobileNativeDialog.current = null;
		UM_AdManager.ResetActions();
		UM_AdManager.interstitialLoadFails = false;
		UnityEngine.Random.InitState(7);
		Jugador jugador = new Jugador();
		if(escena != null){
			PlayerLoop.LoadScene(escena);
			jugador.Mostrar();
		}
		return jugador;
	}

	public static T De<T>(string objeto){
		return GameObject.Find(objeto).GetComponent<T>();
	}

	/// <summary>What the commands print.</summary>
	public static string Salida(Jugador jugador, params string[] comandos){
		TextWriter consola = Console.Out;
		StringWriter salida = new StringWriter();
		Console.SetOut(salida);
		try{
			foreach(string c in comandos){
				jugador.Comando(c);
			}
		}finally{
			// Console output is restored even if a command throws, so later tests still print to
			// the real console.
			Console.SetOut(consola);
		}
		return salida.ToString();
	}
}
