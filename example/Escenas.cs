/*
 * Builds every scene in code rather than from saved data. Registrar hands the four builder methods
 * to PlayerLoop under their scene names, and Jugador calls it before loading "Splash". The
 * builders share a few helpers: Objeto makes a RectTransform object, Oculto makes one inactive,
 * and Clip, Fuente and Sonidos make silent audio. Components are linked by assigning their public
 * fields right after AddComponent, so a reference can only be set once its target exists. Game
 * then ties the lanes, key templates, scoring, touch, pitch tracker and Koreography charts into
 * one web of references.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CinematicEffects;
using SonicBloom.Koreo;
using SonicBloom.Koreo.Players;
using System.Collections.Generic;

/// <summary>
/// The scenes as the engine would load them: objects, their components and every field the scripts
/// use. Art is blank: silent clips and empty sprites. One world unit is one screen pixel.
/// </summary>
public static class Escenas {

	/// <summary>The lanes' centres: x = 140, 340, 540, 740, 940 at y = 300, each box 136 wide.</summary>
	public static readonly float[] Carriles = { 140, 340, 540, 740, 940 };
	public const float AlturaCarril = 300;
	/// <summary>
	/// Key templates start 1000 units above the lane row. Jugador reports a key's lane by finding
	/// its exact x in Carriles, so a key must keep its lane's x unchanged.
	/// </summary>
	public const float AlturaTeclas = 1300;
	/// <summary>
	/// A lane's unlit colour. Jugador compares each lane Image's colour to this exact value to
	/// print "lit" or "off".
	/// </summary>
	public static readonly Color Apagado = new Color(0.3f, 0.3f, 0.3f, 1);
	/// <summary>A star not earned, and a locked song's controls.</summary>
	public static readonly Color Tenue = new Color(1, 1, 1, 0.196f);

	/// <summary>The "MusicShots" charts of the two songs: pairs of (second, value).</summary>
	public static readonly float[][] Cartas = {
		new float[] { 0.5f,0, 1.5f,0, 2.5f,0, 3f,0, 3.5f,0.5f, 4.5f,0, 5f,0, 6f,0, 7f,1f, 8f,0, 8.5f,0, 9.5f,0, 10f,0, 11f,0, 12f,0.5f, 13f,0, 13.5f,0, 14.5f,0, 15.5f,0 },
		new float[] { 0.5f,0, 1f,0, 2f,0, 2.5f,0, 3f,0, 4f,0.5f, 5f,0, 5.5f,0, 6.5f,0, 7f,0, 8f,1f, 9f,0, 9.5f,0, 10.5f,0, 11f,0, 12f,0, 13f,0.5f, 14f,0, 15f,0 }
	};

	public static void Registrar(){
		PlayerLoop.RegisterScene("Splash", Splash);
		PlayerLoop.RegisterScene("Home", Home);
		PlayerLoop.RegisterScene("Menu", Menu);
		PlayerLoop.RegisterScene("Game", Game);
	}

	/// <summary>
	/// Every object gets a RectTransform, so the RectTransform casts on cover, key template,
	/// progress and content transforms below succeed. x and y are local to padre when one is given.
	/// </summary>
	static GameObject Objeto(string nombre, GameObject padre = null, float x = 0, float y = 0){
		GameObject go = new GameObject(nombre, typeof(RectTransform));
		if(padre != null){
			go.transform.SetParent(padre.transform);
		}
		// The position is set after SetParent, so it is read relative to the parent. For example,
		// Cover1 lands at x = 60 inside Content.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Objects made this way start inactive, so the game code, or Jugador's "open" command, has to
	/// activate them.
	/// </summary>
	static GameObject Oculto(string nombre, GameObject padre = null){
		GameObject go = Objeto(nombre, padre);
		go.SetActive(false);
		return go;
	}

	static AudioClip Clip(string nombre, float segundos){
		// The clip is mono at 44100 Hz, with the length truncated to whole samples: 0.2 s gives
		// 8820 samples and 120 s gives 5292000.
		return AudioClip.Create(nombre, (int)(segundos * 44100), 1, 44100, false);
	}

	/// <summary>
	/// Makes n short clips named "click 0" to "click n-1"; Home and Game ask for 4 and the song
	/// menu for 3.
	/// </summary>
	static List<AudioClip> Sonidos(int n){
		List<AudioClip> lista = new List<AudioClip>();
		for(int i = 0; i < n; i++){
			lista.Add(Clip("click " + i, 0.2f));
		}
		return lista;
	}

	static AudioSource Fuente(GameObject go, string clip, float segundos){
		AudioSource fuente = go.AddComponent<AudioSource>();
		fuente.clip = Clip(clip, segundos);
		return fuente;
	}

	static Text Texto(string nombre, GameObject padre = null, string texto = ""){
		Text t = Objeto(nombre, padre).AddComponent<Text>();
		t.text = texto;
		return t;
	}

	static GameObject Camara(){
		GameObject cam = Objeto("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Bloom>();
		cam.AddComponent<LensAberrations>();
		cam.AddComponent<TonemappingColorGrading>();
		return cam;
	}

	/// <summary>
	/// Each call makes its own hidden top-level "Loader". musica is the scene's music source,
	/// handed to the Menu component so it can act on that music.
	/// </summary>
	static Menu Botonera(string nombre, GameObject cam, AudioSource musica){
		GameObject go = Objeto(nombre);
		go.AddComponent<AudioSource>();
		Menu menu = go.AddComponent<Menu>();
		menu.Loader = Oculto("Loader");
		menu.Sonidos = Sonidos(4);
		menu.Musica = musica;
		menu.cam = cam;
		return menu;
	}

	static void Splash(){
		Objeto("Splash").AddComponent<MovieRenderer>();
	}

	static void Home(){
		GameObject cam = Camara();
		// A 120-second silent clip, set to loop and started as soon as Home is built.
		AudioSource musica = Fuente(Objeto("Musica"), "home music", 120);
		musica.loop = true;
		musica.Play();
		Menu menu = Botonera("Menu", cam, musica);
		menu.Ajustes = Objeto("Ajustes");
		menu.slider = Objeto("Slider", menu.Ajustes);
		menu.slider.AddComponent<Slider>().value = 2;
		menu.slider.AddComponent<SliderValue>();
		// The settings panel and its slider start hidden, and menu.Ajustes is the only reference
		// kept for showing the panel again.
		menu.Ajustes.SetActive(false);
		menu.AutoSubirVolumen = true;
		Objeto("AjustesGraficos").AddComponent<AjustesGraficos>().Camara = cam;
		Oculto("PopupDonar").AddComponent<PopupDonar>();
		GameObject logo = Objeto("Logo");
		logo.AddComponent<Image>();
		ParticleSystem particulas = Objeto("Particulas", logo).AddComponent<ParticleSystem>();
		particulas.startColor = new Color(0.2f, 0.6f, 1, 1);
		// The particles' colour is set before LogoColor receives them as part.
		logo.AddComponent<LogoColor>().part = particulas;
		Objeto("Fondo").AddComponent<GirarCamara>();
		Objeto("Rewards").AddComponent<Rewards>();
	}

	static readonly string[] Artistas = { "Artista Uno", "Artista Dos", "Artista Tres" };
	static readonly Color[] ColoresAlbum = { new Color(1, 0.4f, 0.2f, 1), new Color(0.2f, 0.8f, 0.4f, 1), new Color(0.5f, 0.3f, 1, 1) };

	static void Menu(){
		GameObject cam = Camara();
		GameObject ui = Objeto("UI");
		ui.AddComponent<AudioSource>();
		SongSelector selector = ui.AddComponent<SongSelector>();
		Texto("Artista");
		selector.StartBtn = Objeto("StartBtn").AddComponent<Image>();
		selector.Loader = Oculto("Loader");
		selector.LoadColor = Objeto("LoadColor", selector.Loader).AddComponent<Image>();
		selector.Fondo = Objeto("Fondo").AddComponent<SpriteRenderer>();
		selector.HomeBtn = Objeto("HomeBtn").AddComponent<Image>();
		selector.HomeIcon = Objeto("HomeIcon").AddComponent<Image>();
		selector.StartText = Texto("StartText", null, "START");
		selector.FacebookBtn = Objeto("FacebookBtn").AddComponent<Image>();
		selector.FacebookText = Texto("FacebookText", null, "FACEBOOK");
		selector.FacebookSeparator = Texto("FacebookSeparator", null, "|");
		selector.FacebookIcon = Objeto("FacebookIcon").AddComponent<Image>();
		selector.Star1 = Objeto("Star1").AddComponent<Image>();
		selector.Star2 = Objeto("Star2").AddComponent<Image>();
		selector.Star3 = Objeto("Star3").AddComponent<Image>();
		selector.Star1.color = selector.Star2.color = selector.Star3.color = Tenue;
		selector.Sonidos = Sonidos(3);
		selector.Disabled = Tenue;
		selector.FirstSong = "LB_Song0";
		GameObject scroll = Objeto("ScrollRect");
		selector.Scroll = scroll.AddComponent<ScrollRect>();
		GameObject contenido = Objeto("Content", scroll);
		selector.Scroll.content = (RectTransform)contenido.transform;
		GameObject anterior = null;
		for(int i = 0; i < 3; i++){
			// Covers sit at x = 0, 60 and 120 inside Content. Cover0 is 750 square and the others
			// 600.
			GameObject cover = Objeto("Cover" + i, contenido, 60 * i, 0);
			float lado = i == 0 ? 750 : 600;
			((RectTransform)cover.transform).sizeDelta = new Vector2(lado, lado);
			cover.AddComponent<Image>();
			AudioSource preview = cover.AddComponent<AudioSource>();
			CoverAnimation animacion = cover.AddComponent<CoverAnimation>();
			// Only Cover0 is the first song. Covers 0 and 1 can be unlocked and Cover2 cannot.
			animacion.FirstSong = i == 0;
			animacion.Desbloqueable = i < 2;
			animacion.Rola = Clip("preview " + i, 100);
			animacion.Facebook = Artistas[i];
			// Gives "100000", "100001" and "100002".
			animacion.FBID = "10000" + i;
			animacion.ColorAlbum = ColoresAlbum[i];
			animacion.Song = i;
			animacion.Unlock = new Sprite();
			animacion.Tabla = "LB_Song" + i;
			animacion.Logro = "ACH_Song" + i;
			// Each cover points to the cover before it. Cover0 has none, since anterior is still
			// null, so it points to itself.
			animacion.LastSong = anterior ?? cover;
			if(i == 0){
				// The song menu's music is Cover0's preview source, which is also passed to
				// Botonera below.
				selector.Musica = preview;
			}
			anterior = cover;
		}
		// Called after the loop because selector.Musica is only set inside it.
		Botonera("Menu", cam, selector.Musica);
		Objeto("AjustesGraficos").AddComponent<AjustesGraficos>().Camara = cam;
	}

	static void Game(){
		GameObject cam = Camara();
		GameObject musica = Objeto("Musica");
		AudioSource fuenteMusica = musica.AddComponent<AudioSource>();
		// Layer3 holds the final score, the debug text and the three stars, and starts hidden
		// along with Layer4.
		GameObject capa1 = Objeto("Layer1"), capa2 = Objeto("Layer2"), capa3 = Oculto("Layer3"), capa4 = Oculto("Layer4");

		GameObject puntuacion = Objeto("SistemaPuntuacion");
		SistemaPuntuacion sistema = puntuacion.AddComponent<SistemaPuntuacion>();
		sistema.Musica = musica;
		sistema.Score = Texto("Score", capa1, "Score: 0");
		sistema.Multiplicador = Texto("Multiplicador", capa1, "X1").gameObject;
		sistema.Layer1 = capa1;
		sistema.Layer2 = capa2;
		sistema.Layer3 = capa3;
		sistema.Layer4 = capa4;
		sistema.ScoreFinal = Texto("ScoreFinal", capa3).gameObject;
		Fuente(sistema.ScoreFinal, "score count", 2);
		sistema.ScoreDebug = Texto("ScoreDebug", capa3).gameObject;
		GameObject[] estrellas = new GameObject[3];
		for(int i = 0; i < 3; i++){
			estrellas[i] = Objeto("Estrella" + (i + 1), capa3);
			estrellas[i].AddComponent<Image>().color = Tenue;
			Fuente(estrellas[i], "star", 0.5f);
		}
		sistema.Estrella1 = estrellas[0];
		sistema.Estrella2 = estrellas[1];
		sistema.Estrella3 = estrellas[2];
		sistema.ColorEstrellas = new Color(1, 0.85f, 0.1f, 1);
		// Filled in the lane loop below, so Botones[i] is lane i.
		sistema.Botones = new List<BtnInfo>();

		Color[] colores = { new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.6f, 0.1f, 1), new Color(1, 1, 0.2f, 1), new Color(0.2f, 1, 0.4f, 1), new Color(0.2f, 0.5f, 1, 1) };
		GameObject[] carriles = new GameObject[5];
		List<GameObject> plantillas = new List<GameObject>();
		for(int i = 0; i < 5; i++){
			// Lane i sits at (Carriles[i], 300); for example, lane 2 is at (540, 300). The
			// "Botones" tag is how Jugador finds lanes and names them from the suffix after
			// "Boton".
			GameObject carril = Objeto("Boton" + i, null, Carriles[i], AlturaCarril);
			carril.tag = "Botones";
			carril.AddComponent<Image>().color = Apagado;
			carril.AddComponent<ParticleSystem>().startColor = Apagado;
			// The collider matches the 136-unit lane box.
			carril.AddComponent<BoxCollider2D>().size = new Vector2(136, 136);
			BtnInfo info = carril.AddComponent<BtnInfo>();
			info.Musica = musica;
			info.Coloreado = Apagado;
			info.BtnDisabled = Apagado;
			info.ScoreSystem = sistema;
			sistema.Botones.Add(info);
			carriles[i] = carril;

			// One template per lane at the lane's x and y = 1300, so Padres[i] belongs to lane i.
			// The template is deactivated only after its particles and gradient children are
			// added.
			GameObject plantilla = Objeto("Key" + i, null, Carriles[i], AlturaTeclas);
			plantilla.tag = "Key";
			((RectTransform)plantilla.transform).sizeDelta = new Vector2(136, 136);
			plantilla.AddComponent<Image>();
			plantilla.AddComponent<BoxCollider2D>().size = new Vector2(136, 136);
			Key key = plantilla.AddComponent<Key>();
			key.Particulas = Objeto("Particulas", plantilla).AddComponent<ParticleSystem>();
			key.Degradado = Objeto("Degradado", plantilla).AddComponent<Image>();
			plantilla.SetActive(false);
			plantillas.Add(plantilla);
		}

		GameObject teclas = Objeto("Keys");
		Fuente(teclas, "count in", 1);
		Generador generador = teclas.AddComponent<Generador>();
		generador.Destino = teclas;
		// A copy of the five lane colours, in lane order, matching Padres.
		generador.Colores = new List<Color>(colores);
		generador.Padres = plantillas;
		generador.activos = new List<int>();
		generador.Transp = new Color(0, 0, 0, 0);

		GameObject reproductor = Objeto("MusicPlayer");
		// SimpleMusicPlayer plays through the AudioSource on its own object, so this source must
		// be added here. SpeedGame receives the same source as MusicaBack.
		AudioSource fuenteFondo = reproductor.AddComponent<AudioSource>();
		SimpleMusicPlayer simple = reproductor.AddComponent<SimpleMusicPlayer>();
		LoadLevelParameters parametros = Objeto("LoadLevelParameters").AddComponent<LoadLevelParameters>();
		parametros.KoreoContainer = simple;
		parametros.MusicContainer = fuenteMusica;
		parametros.Canciones = new List<AudioClip>();
		parametros.Koreo = new List<Koreography>();
		// Each chart c gives a 20-second song in Canciones[c] and a Koreography in Koreo[c], and
		// the two share the index. Every chart ends by 15.5 s, within that length.
		for(int c = 0; c < Cartas.Length; c++){
			parametros.Canciones.Add(Clip("song " + c, 20));
			Koreography koreo = new Koreography { clip = Clip("song " + c + " track", 20) };
			for(int e = 0; e < Cartas[c].Length; e += 2){
				// Each (second, value) pair becomes one "MusicShots" event. For example, (3.5,
				// 0.5) gives startSample 3.5 × 44100 = 154350 with value 0.5, and 7f,1f gives
				// sample 308700 with value 1.
				koreo.events.Add(new KoreographyEvent { eventID = "MusicShots", startSample = (int)(Cartas[c][e] * 44100), value = Cartas[c][e + 1] });
			}
			parametros.Koreo.Add(koreo);
		}

		GameObject pitch = Objeto("PitchTracker");
		pitch.AddComponent<AudioSource>();
		PitchTracker tracker = pitch.AddComponent<PitchTracker>();
		// One flag per lane, five in all.
		tracker.Botones = new bool[5];

		GameObject toque = Objeto("Touch");
		toque.AddComponent<AudioSource>();
		Touch touch = toque.AddComponent<Touch>();
		touch.debug = false;
		touch.Desactivado = Apagado;
		touch.Multiplica = sistema.Multiplicador;
		touch.ScoreSystem = sistema;
		touch.SonifyController = tracker;
		touch.Botones = carriles;
		// SistemaPuntuacion and Touch refer to each other, so this link is made only after both
		// exist.
		sistema.TouchSystem = touch;

		GameObject velocidad = Objeto("_Speed Controller");
		SpeedGame speed = velocidad.AddComponent<SpeedGame>();
		speed.MusicaBack = fuenteFondo;
		speed.MusicaGame = fuenteMusica;
		speed.KeyContainer = teclas;
		// The game-over layout starts hidden.
		speed.OverLayout = Oculto("GameOver");
		speed.TouchController = touch;
		speed.Ads = Objeto("Ads").AddComponent<AdsController>();

		GameObject progreso = Objeto("Progress", capa2);
		((RectTransform)progreso.transform).sizeDelta = new Vector2(1000, 20);
		Progress barra = progreso.AddComponent<Progress>();
		barra.Musica = fuenteMusica;
		barra.Barra = (RectTransform)Objeto("Barra", progreso).transform;

		Preformance rendimiento = Objeto("Preformance").AddComponent<Preformance>();
		rendimiento.FPS = Texto("FPS");
		rendimiento.FPSMIN = Texto("FPSMIN");
		rendimiento.FPSMAX = Texto("FPSMAX");
		rendimiento.FPSAVE = Texto("FPSAVE");
		rendimiento.CPU = Texto("CPU");
		rendimiento.RAM = Texto("RAM");

		AjustesGraficos ajustes = Objeto("AjustesGraficos").AddComponent<AjustesGraficos>();
		ajustes.Camara = cam;
		ajustes.RhythmVisualizator = Objeto("RhythmVisualizer");

		Botonera("MenuJuego", cam, fuenteMusica);
		// Centred under the middle lane, well below the lane row at y = 300. The collider is 1200
		// wide, so it spans x = -60 to 1140 and covers every lane box (72 to 1008); it spans y =
		// -250 to -150.
		GameObject destructor = Objeto("Destructor", null, 540, -200);
		destructor.AddComponent<BoxCollider2D>().size = new Vector2(1200, 100);
		destructor.AddComponent<Colision>();
	}
}
