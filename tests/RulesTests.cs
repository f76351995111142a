/*
 * Tests that build small scenes with the statically imported helpers, drive frames through Host,
 * and check game rules against positions, the log, on-screen status or the HUD text. They cover
 * collision queries, an unreachable path target, repositioning with no checkpoint, HUD result
 * priority, master server status, an empty join address, leader succession, steering and networked
 * copies.
 */
using UnityEngine;
using Xunit;
using static Cena;

// The rules, branches and error paths that the jobs rest on
public class RulesTests {
	[Fact]
	public void EntityCollisions() {
		DPEntity a = null;
		Monta(() => {
			a = Niveis.Entidade("a", "x", 0, 0, 10, 10);
			Niveis.Entidade("b", "x", 10, 0, 10, 10);
			Niveis.Entidade("c", "y", 5, 5, 10, 10);
		});
		// Itself excluded, edges that only touch don't collide, other types don't match
		Assert.Null(a.Collide("x", 0, 0));
		// Box a spans x 0 to 10 and b starts at 10, so shifting a by 1 makes them overlap; at
		// offset 0 the edges only touch.
		Assert.Equal("b", a.Collide("x", 1, 0).name);
		// Any type in the list matches: "z" finds nothing and "y" finds c, which overlaps a at
		// 5,5.
		Assert.Equal("c", a.CollideTypes(new[] { "z", "y" }, 0, 0).name);
		// A deactivated entity no longer collides.
		GameObject.Find("b").SetActive(false);
		Assert.Null(a.Collide("x", 1, 0));
	}

	[Fact]
	public void EnclosedTargetGivesNoMove() {
		DPEntity andante = null;
		Monta(() => {
			andante = Niveis.Entidade("andante", "inimigo", 0, 0, 8, 8);
			andante.gameObject.AddComponent<DoPathfind>();
			// These four walls close a box from x 64 to 100 and y -20 to 28, so the target at 80,0
			// lies inside it.
			Niveis.Entidade("esquerda", "solid", 64, -20, 4, 48);
			Niveis.Entidade("direita", "solid", 96, -20, 4, 48);
			Niveis.Entidade("baixo", "solid", 64, -20, 36, 4);
			Niveis.Entidade("cima", "solid", 64, 24, 36, 4);
		});
		andante.GetComponent<DoPathfind>().SetTarget(80, 0);
		Host.Run(20);
		Assert.Equal(Vector3.zero, andante.transform.position);
	}

	[Fact]
	public void RepositionWithNoCheckpoint() {
		Monta(() => Niveis.Entidade("player", "player", 5, 5, 16, 32).gameObject.AddComponent<CheckPoint>());
		// No checkpoint was ever set, so the log reports it and the player keeps its starting
		// position of 5,5.
		BaseBehavior.MySendMessage("ReposicionaJogador", null, null);
		Assert.Contains("checkpoint null", Host.log);
		Assert.Equal(new Vector3(5, 5, 0), GameObject.Find("player").transform.position);
	}

	[Fact]
	public void HudLosesOverWinsOverTheRest() {
		FauxPlayerGravityBody nave = Anfitriao();
		for (int i = 0; i < 3; i++) Volta(nave);
		Assert.Equal("You win!", Hud(nave));
		// The loss arrives after three laps already showed a win, and the HUD then shows the loss.
		nave.SendMessage("Perdeu");
		Host.Run(1);
		Assert.Equal("You lose!", Hud(nave));
		// No thrust after the result
		nave.transform.position = new Vector3(-42f, 5.5f, -0.6f);
		nave.rigidbody.velocity = Vector3.zero;
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		Host.Press("W");
		Segundos(1);
		Assert.Equal(0, nave.rigidbody.velocity.x, 3);
	}

	[Theory]
	[InlineData(MasterServerEvent.RegistrationSucceeded, "Servidor Registrado com Sucesso!")]
	[InlineData(MasterServerEvent.RegistrationFailedGameName, "Falha ao registrar o GameName")]
	[InlineData(MasterServerEvent.RegistrationFailedGameType, "Falha ao registrar o GameType")]
	[InlineData(MasterServerEvent.RegistrationFailedNoServer, "Falha ao registrar - sem servidor")]
	public void MasterServerStatus(MasterServerEvent evento, string status) {
		Corrida();
		Host.Send(GameObject.Find("Network"), "OnMasterServerEvent", evento);
		Host.Run(1);
		Assert.Equal(new[] { "Status: " + status }, Host.screen);
	}

	[Fact]
	public void EmptyJoinAddress() {
		NetworkManager netman = Corrida();
		// An empty address leaves no client and no player, and the menu camera stays.
		netman.setServerIP("");
		netman.ConectaIP();
		Host.Run(1);
		Assert.False(Network.isClient);
		Assert.Null(GameObject.Find("Player"));
		Assert.NotNull(GameObject.Find("menuCamera"));
	}

	[Fact]
	public void LeaderOutOfRangeAndSuccession() {
		FollowLeader lider = null, a = null, b = null;
		Monta(() => {
			Niveis.Entidade("player", "player", 0, 0, 16, 32);
			lider = Niveis.Entidade("lider", "inimigo", -400, 0, 12, 12).gameObject.AddComponent<FollowLeader>();
			lider.isLeader = true;
			a = Niveis.Entidade("a", "inimigo", -440, 0, 12, 12).gameObject.AddComponent<FollowLeader>();
			b = Niveis.Entidade("b", "inimigo", -440, 60, 12, 12).gameObject.AddComponent<FollowLeader>();
		});
		Host.Run(10);
		// The leader, 400 units from the player, does not move in 10 frames.
		Assert.Equal(new Vector3(-400, 0, 0), lider.transform.position);
		// Destroying the leader promotes a at once, and b then follows a.
		Object.Destroy(lider.gameObject);
		Assert.True(a.isLeader);
		Assert.Same(a, b.Leader);
		Host.Run(10);
		// b started at y 60 and moves toward its new leader at y 0.
		Assert.True(b.transform.position.y < 60);
	}

	[Fact]
	public void SteeringNeedsSpeedAndInvertsInReverse() {
		FauxPlayerGravityBody nave = Anfitriao();
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		// With no speed, D leaves the heading at Vector3.right; reversing with S then turns it
		// toward +z.
		Host.Press("D");
		Host.Run(10);
		Perto(Vector3.right, nave.transform.forward);
		Host.Press("S");
		Segundos(2);
		Assert.True(nave.transform.forward.z > 0.1f);
	}

	[Fact]
	public void CopiesReadNoInputAndTheirLapsDontCount() {
		Corrida();
		FauxPlayerGravityBody copia = Copia(new Vector3(-42f, 6.01f, -0.6f));
		for (int i = 0; i < 3; i++) Volta(copia);
		// The copy's three laps do not count, so its HUD still waits.
		Assert.Equal("Waiting Other Player...", Hud(copia));
		GameObject.Find("Network").GetComponent<NetworkManager>().raceStatus = true;
		Host.Press("W");
		Host.Press("Space");
		Host.Run(10);
		Assert.Equal(Vector3.zero, copia.rigidbody.velocity);
		// Held W and Space neither move the copy nor send the PlayAudio call.
		Assert.False(Rpc("PlayAudio All"));
	}
}
