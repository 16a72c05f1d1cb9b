using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

/// <summary>
/// What the player does, one typed command at a time, and what changed on screen after it.
/// </summary>
public class Jugador {

	List<UnityEngine.Touch> Dedos = new List<UnityEngine.Touch>();
	GameObject Primero;
	Dictionary<GameObject, bool> Visibles = new Dictionary<GameObject, bool>();
	Dictionary<Text, string> Textos = new Dictionary<Text, string>();
	Dictionary<AudioSource, AudioClip> Sonando = new Dictionary<AudioSource, AudioClip>();
	Dictionary<object, bool> Estados = new Dictionary<object, bool>();

	public Jugador(){
		Escenas.Registrar();
		PlayerLoop.LoadScene("Splash");
		Mostrar();
	}

	/// <summary>Runs one command; false for quit. A missing or bad argument prints the commands, as an unknown command does.</summary>
	public bool Comando(string linea){
		string[] p = linea.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(p.Length == 0){
			return true;
		}
		try{
			return Hacer(p);
		}catch(Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException){
			Console.WriteLine(Comandos);
			return true;
		}
	}

	const string Comandos = "commands: wait S, click M, open NAME, slide NAME V, drag DX, touch F X Y, lift F, answer yes|no, sing HZ, voice on|off, quit";

	bool Hacer(string[] p){
		switch(p[0]){
		case "quit":
			return false;
		case "wait":
			Esperar(Numero(p[1]));
			break;
		case "click":
			Component boton = Buscar(p[1]);
			if(boton == null){
				Console.WriteLine("no button for " + p[1]);
			}else{
				PlayerLoop.Send(boton, p[1]);
				Cuadro();
			}
			break;
		case "open":
			GameObject objeto = PlayerLoop.allObjects.FirstOrDefault(o => o.name == p[1]);
			if(objeto != null){
				objeto.SetActive(true);
			}
			Cuadro();
			break;
		case "slide":
			GameObject.Find(p[1]).GetComponent<Slider>().value = Numero(p[2]);
			Cuadro();
			break;
		case "drag":
			Arrastrar(Numero(p[1]));
			break;
		case "touch":
			UnityEngine.Touch nuevo = new UnityEngine.Touch { fingerId = int.Parse(p[1]), position = new Vector2(Numero(p[2]), Numero(p[3])), phase = TouchPhase.Began };
			Dedos.RemoveAll(d => d.fingerId == nuevo.fingerId);
			Dedos.Add(nuevo);
			Cuadro();
			break;
		case "lift":
			for(int i = 0; i < Dedos.Count; i++){
				if(Dedos[i].fingerId == int.Parse(p[1])){
					UnityEngine.Touch dedo = Dedos[i];
					dedo.phase = TouchPhase.Ended;
					Dedos[i] = dedo;
				}
			}
			Cuadro();
			break;
		case "answer":
			if(MobileNativeDialog.current != null){
				MobileNativeDialog.current.Answer(p[1] == "yes" ? MNDialogResult.YES : MNDialogResult.NO);
			}
			Cuadro();
			break;
		case "sing":
			// The tone is held 0.1 s: the game hears the microphone a frame after it records.
			Microphone.toneFrequency = Numero(p[1]);
			Esperar(0.1f);
			break;
		case "voice":
			if(p[1] != "on" && p[1] != "off"){
				throw new FormatException();
			}
			PlayerPrefs.SetInt("SController", p[1] == "on" ? 1 : 0);
			break;
		default:
			Console.WriteLine(Comandos);
			return true;
		}
		Mostrar();
		return true;
	}

	static float Numero(string texto){
		return float.Parse(texto, CultureInfo.InvariantCulture);
	}

	/// <summary>The first component in the scene whose public method M a button would call.</summary>
	static Component Buscar(string metodo){
		foreach(GameObject go in PlayerLoop.allObjects){
			if(!go.activeInHierarchy){
				continue;
			}
			foreach(Component c in go.GetComponents<Component>()){
				MethodInfo m = c.GetType().GetMethod(metodo, BindingFlags.Public | BindingFlags.Instance);
				if(m != null && m.GetParameters().Length == 0){
					return c;
				}
			}
		}
		return null;
	}

	/// <summary>One frame with the fingers as they are; then a finger that began stays, and one that lifted goes.</summary>
	void Cuadro(){
		Input.touches = Dedos.ToArray();
		PlayerLoop.Frame();
		Dedos.RemoveAll(d => d.phase == TouchPhase.Ended);
		for(int i = 0; i < Dedos.Count; i++){
			UnityEngine.Touch dedo = Dedos[i];
			dedo.phase = TouchPhase.Stationary;
			Dedos[i] = dedo;
		}
		Input.touches = Dedos.ToArray();
	}

	public void Esperar(float segundos){
		for(int i = 0; i < Math.Round(segundos / PlayerLoop.step); i++){
			Cuadro();
		}
	}

	/// <summary>The finger moves the picker 2 units a frame until it has gone DX or the picker stops it.</summary>
	void Arrastrar(float dx){
		ScrollRect scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
		for(int i = 0; scroll != null && i < Math.Abs(dx) / 2; i++){
			scroll.velocity = new Vector2(Math.Sign(dx) * 2 / PlayerLoop.step, 0);
			Cuadro();
			if(scroll.velocity.x == 0){
				break;
			}
		}
		if(scroll != null){
			scroll.StopMovement();
		}
	}

	/// <summary>Prints what changed on screen since the last command.</summary>
	public void Mostrar(){
		// A scene was (re)loaded when its first object is gone.
		bool nueva = !PlayerLoop.allObjects.Contains(Primero);
		if(nueva){
			Primero = PlayerLoop.allObjects.FirstOrDefault();
			Console.WriteLine("== scene " + Application.loadedLevelName + " ==");
			Visibles.Clear();
			Textos.Clear();
			Sonando.Clear();
			Estados.Clear();
		}
		List<string> teclas = new List<string>();
		foreach(GameObject go in PlayerLoop.allObjects){
			if(go.name.StartsWith("KEY_")){
				if(go.activeInHierarchy){
					int carril = Array.IndexOf(Escenas.Carriles, go.transform.position.x);
					teclas.Add(go.name + " lane " + carril + " y=" + Mathf.RoundToInt(go.transform.position.y));
				}
				continue;
			}
			bool mostrado = go.activeSelf, antes, visible = go.activeInHierarchy;
			if(!nueva && Visibles.TryGetValue(go, out antes) && antes != mostrado){
				Console.WriteLine((mostrado ? "shown " : "hidden ") + go.name);
			}
			Visibles[go] = mostrado;
			Text texto = go.GetComponent<Text>();
			string anterior;
			if(texto != null && visible && (!Textos.TryGetValue(texto, out anterior) || anterior != texto.text) && (texto.text != "" || !nueva)){
				Console.WriteLine(go.name + ": " + texto.text);
			}
			if(texto != null && visible){
				Textos[texto] = texto.text;
			}
			AudioSource fuente = go.GetComponent<AudioSource>();
			AudioClip sonaba;
			if(fuente != null && fuente.isPlaying && (!Sonando.TryGetValue(fuente, out sonaba) || sonaba != fuente.clip)){
				Console.WriteLine("sound: " + fuente.clip.name);
			}
			if(fuente != null){
				Sonando[fuente] = fuente.isPlaying ? fuente.clip : null;
			}
			if(go.tag == "Botones"){
				Cambio(go, "lane " + go.name.Substring(5), go.GetComponent<Image>().color != Escenas.Apagado, false, " lit", " off", nueva);
			}
			if(Regex.IsMatch(go.name, "^(Star|Estrella)[123]$")){
				Cambio(go, go.name, go.GetComponent<Image>().color != Escenas.Tenue, false, " lit", " dim", nueva);
			}
			// The camera's scripts are its effects.
			foreach(MonoBehaviour efecto in go.tag == "MainCamera" ? go.GetComponents<MonoBehaviour>() : new MonoBehaviour[0]){
				Cambio(efecto, efecto.GetType().Name, efecto.enabled, true, " on", " off", nueva);
			}
		}
		if(teclas.Count > 0){
			Console.WriteLine("keys: " + string.Join(", ", teclas));
		}
	}

	/// <summary>Prints a change of state; on a new scene, a state other than the usual one.</summary>
	void Cambio(object clave, string nombre, bool activo, bool usual, string si, string no, bool nueva){
		bool antes;
		if(Estados.TryGetValue(clave, out antes) ? antes != activo : nueva && activo != usual){
			Console.WriteLine(nombre + (activo ? si : no));
		}
		Estados[clave] = activo;
	}
}
