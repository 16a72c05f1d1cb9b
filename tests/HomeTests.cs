/*
 * Exercises the Home scene and features shared by all scenes: the graphics slider, the level
 * applied when a scene opens, the game-service and donation buttons, the diamond timer against a
 * local time server reached through http_proxy, the FPS meter's window, the decorations, and the
 * timed activator and destructor. Efectos reads the enabled flags of Bloom, LensAberrations and
 * TonemappingColorGrading on the main camera, in that order, so each expected array maps to those
 * three effects.
 */
using System;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CinematicEffects;
using UnityStandardAssets.Utility;
using Xunit;

public class HomeTests {

	static bool[] Efectos(){
		GameObject cam = GameObject.Find("Main Camera");
		return new[] { cam.GetComponent<Bloom>().enabled, cam.GetComponent<LensAberrations>().enabled, cam.GetComponent<TonemappingColorGrading>().enabled };
	}

	[Fact]
	public void GraficosCambiaLosEfectosSoloSiCambiaElNivel(){
		Jugador jugador = Juego.Abrir("Home");
		jugador.Comando("click GoAjustes");
		jugador.Comando("slide Slider 0");
		jugador.Comando("click Graficos");
		Assert.Equal(new[] { false, false, false }, Efectos());
		Assert.Equal(0, PlayerPrefs.GetInt("Graficos", -1));
		jugador.Comando("slide Slider 1");
		jugador.Comando("click Graficos");
		Assert.Equal(new[] { false, true, true }, Efectos());
		jugador.Comando("slide Slider 2");
		jugador.Comando("click Graficos");
		Assert.Equal(new[] { true, true, true }, Efectos());
		// Bloom is switched off by hand while the level stays at 2, and the next click leaves it
		// off, so the same level is not applied again.
		GameObject.Find("Main Camera").GetComponent<Bloom>().enabled = false;
		jugador.Comando("click Graficos");
		Assert.Equal(new[] { false, true, true }, Efectos());
	}

	[Fact]
	public void AlAbrirUnaEscenaSeAplicaElNivelGuardado(){
		Juego.Abrir();
		// With level 0 saved, loading Game is expected to turn off all effects, remove
		// RhythmVisualizer, set vsync to 0 and cap the frame rate at 30.
		PlayerPrefs.SetInt("Graficos", 0);
		QualitySettings.vSyncCount = 1;
		PlayerLoop.LoadScene("Game");
		Assert.Equal(new[] { false, false, false }, Efectos());
		Assert.Null(GameObject.Find("RhythmVisualizer"));
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(30, Application.targetFrameRate);
		PlayerPrefs.SetInt("Graficos", 1);
		Jugador jugador = new Jugador();
		PlayerLoop.LoadScene("Home");
		// Opening the settings after level 1 was saved must show 1 on the slider.
		jugador.Comando("open Ajustes");
		Assert.Equal(1f, Juego.De<Slider>("Slider").value);
	}

	[Fact]
	public void LogrosYTablasAbrenLosServiciosDeJuego(){
		Jugador jugador = Juego.Abrir("Home");
		Assert.Contains("[game service] achievements screen", Juego.Salida(jugador, "click Logros"));
		Assert.Contains("[game service] leaderboards screen", Juego.Salida(jugador, "click Tablas"));
	}

	[Fact]
	public void DonarPreguntaYAbreLaPagina(){
		Jugador jugador = Juego.Abrir("Home");
		// Yes in the donate dialog opens the donation page, and no plays a video ad instead.
		Assert.Contains("[dialog] BE A HERO", Juego.Salida(jugador, "click Donate"));
		Assert.Contains("[open URL] https://www.paypal.com", Juego.Salida(jugador, "answer yes"));
		jugador.Comando("click Donate");
		Assert.Contains("[ad] video shown", Juego.Salida(jugador, "answer no"));
		Bloom bloom = Juego.De<Bloom>("Main Camera");
		// Opening PopupDonar dims bloom from 0.5 to 0.2, and Cerrar restores 0.5 and removes the
		// popup.
		jugador.Comando("open PopupDonar");
		Assert.Equal(0.2f, bloom.bloomIntensity);
		Assert.Contains("[open URL] https://www.paypal.com", Juego.Salida(jugador, "click Donar"));
		jugador.Comando("click Cerrar");
		Assert.Equal(0.5f, bloom.bloomIntensity);
		Assert.Null(GameObject.Find("PopupDonar"));
	}

	[Fact]
	public void LosDiamantesSiguenAlRelojEnLinea(){
		// Port 0 lets the system choose a free port, which is read back from LocalEndpoint to
		// build the proxy address. Finally stops the server and restores the previous http_proxy
		// value.
		var reloj = TimeApiServer.Start(0);
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		try{
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)reloj.LocalEndpoint).Port);
			Jugador jugador = Juego.Abrir();
			PlayerLoop.LoadScene("Home");
			// With no saved date, the current UTC time is stored, no diamonds are granted and the
			// log asks for a 15-minute wait.
			string primera = Juego.Salida(jugador, "wait 0.1");
			Assert.Contains("[log] Debes esperar 15 minutos", primera);
			Assert.DoesNotContain("Exception", primera);
			Assert.InRange((DateTime.UtcNow - DateTime.Parse(ZDatabase.ReadEncString("FechaDiamantes"))).TotalMinutes, 0, 0.1);
			Assert.Equal(0, ZDatabase.ReadEncInt("Diamonds", 0));

			// A date 37 minutes back is two whole 15-minute periods plus 7 minutes. After one
			// frame the test expects 16 diamonds and a stored date 6 to 8.1 minutes back.
			ZDatabase.WriteEnc("FechaDiamantes", DateTime.UtcNow.AddMinutes(-37).ToString());
			ZDatabase.WriteEnc("Diamonds", 10);
			PlayerLoop.LoadScene("Home");
			PlayerLoop.Frame();
			Assert.Equal(16, ZDatabase.ReadEncInt("Diamonds", 0));
			TimeSpan desde = DateTime.UtcNow - DateTime.Parse(ZDatabase.ReadEncString("FechaDiamantes"));
			Assert.InRange(desde.TotalMinutes, 6, 8.1);

			// Ten minutes back leaves 5 of the 15 to wait, with no diamonds added.
			ZDatabase.WriteEnc("FechaDiamantes", DateTime.UtcNow.AddMinutes(-10).ToString());
			PlayerLoop.LoadScene("Home");
			Assert.Contains("[log] Debes esperar 5 minutos", Juego.Salida(jugador, "wait 0.1"));
			Assert.Equal(16, ZDatabase.ReadEncInt("Diamonds", 0));

			reloj.Stop();
			PlayerLoop.LoadScene("Home");
			// With the time server stopped, the first printed line is expected to be [log] 0.
			Assert.Equal("[log] 0", Juego.Salida(jugador, "wait 0.1").Split('\n')[0]);
		}finally{
			reloj.Stop();
			Environment.SetEnvironmentVariable("http_proxy", proxy);
		}
	}

	[Fact]
	public void ElMedidorJuntaLosFpsEntreLos20YLos80Segundos(){
		// The readings are expected near 30 fps. At 19.8 s the minimum and maximum are still 0,
		// and at 21.8 s both the minimum and the average hold values. Substring drops the label: 5
		// characters for the FPS text and 9 for the longer labels.
		Jugador jugador = Juego.Abrir("Game");
		jugador.Comando("wait 1");
		Assert.InRange(int.Parse(Juego.De<Text>("FPS").text.Substring(5)), 28, 32);
		jugador.Comando("wait 18.8");
		Assert.Equal("FPS MIN: 0", Juego.De<Text>("FPSMIN").text);
		Assert.Equal("FPS MAX: 0", Juego.De<Text>("FPSMAX").text);
		jugador.Comando("wait 2");
		Assert.InRange(int.Parse(Juego.De<Text>("FPSMIN").text.Substring(9)), 28, 32);
		Assert.InRange(int.Parse(Juego.De<Text>("FPSAVE").text.Substring(9)), 28, 32);
	}

	[Fact]
	public void LasDecoracionesGiranYSiguenElColor(){
		Jugador jugador = Juego.Abrir("Home");
		jugador.Comando("wait 1");
		// After 1 s the background is expected at 6 degrees about z, compared by the quaternion's
		// z to four decimals. The logo then takes the particles' start color within 0.1 s.
		Assert.Equal(Quaternion.Euler(0, 0, 6).z, GameObject.Find("Fondo").transform.rotation.z, 4);
		Juego.De<ParticleSystem>("Particulas").startColor = Color.white;
		jugador.Comando("wait 0.1");
		Assert.Equal(Color.white, Juego.De<Image>("Logo").color);
	}

	[Fact]
	public void LosObjetosTemporizadosActuanTrasSuRetraso(){
		Jugador jugador = Juego.Abrir("Home");
		GameObject activar = new GameObject("Activar"), desactivar = new GameObject("Desactivar"), destruir = new GameObject("Destruir");
		// Both component carriers stay inactive until their entries and fields are set, then are
		// activated together.
		activar.SetActive(false);
		GameObject temporizador = new GameObject("Temporizador");
		temporizador.SetActive(false);
		TimedObjectActivator activador = temporizador.AddComponent<TimedObjectActivator>();
		activador.entries.entries = new[] {
			new TimedObjectActivator.Entry { target = activar, action = TimedObjectActivator.Action.Activate, delay = 1 },
			new TimedObjectActivator.Entry { target = desactivar, action = TimedObjectActivator.Action.Deactivate, delay = 1 },
			new TimedObjectActivator.Entry { target = destruir, action = TimedObjectActivator.Action.Destroy, delay = 1 },
			new TimedObjectActivator.Entry { action = TimedObjectActivator.Action.ReloadLevel, delay = 3 }
		};
		GameObject destructor = new GameObject("Destructor");
		new GameObject("Hijo").transform.SetParent(destructor.transform);
		destructor.SetActive(false);
		destructor.AddComponent<TimedObjectDestructor>();
		// m_DetachChildren is private, so reflection sets it to true. The Hijo child must then
		// survive its parent's destruction.
		typeof(TimedObjectDestructor).GetField("m_DetachChildren", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(destructor.GetComponent<TimedObjectDestructor>(), true);
		temporizador.SetActive(true);
		destructor.SetActive(true);
		// Nothing has fired at 0.9 s. By 1.1 s the three 1-second entries have acted and the
		// destructor is gone, and by 3.1 s ReloadLevel has reloaded Home, so Activar, made at run
		// time, is gone and Menu exists again.
		jugador.Comando("wait 0.9");
		Assert.False(activar.activeSelf);
		Assert.NotNull(GameObject.Find("Destructor"));
		jugador.Comando("wait 0.2");
		Assert.True(activar.activeSelf);
		Assert.False(desactivar.activeSelf);
		Assert.Null(GameObject.Find("Destruir"));
		Assert.Null(GameObject.Find("Destructor"));
		Assert.NotNull(GameObject.Find("Hijo"));
		jugador.Comando("wait 2");
		Assert.Null(GameObject.Find("Activar"));
		Assert.NotNull(GameObject.Find("Menu"));
	}
}
