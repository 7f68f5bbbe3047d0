/*
 * Checks the three weapons on planes set up by the game base class, with the target placed
 * straight ahead. The machine gun fires while machinegun_firetime lasts. The shotgun and sniper
 * fire once through methods that also slow the shooter and start a reload. network_tests then set
 * view ids and peer types to see which state and damage crosses from an owned plane to its copy
 * with the same view id.
 */
using UnityEngine;
using Xunit;

public class weapon_tests : game {
	[Fact]
	public void machine_gun_hits_heats_up_and_cools() {
		plane_sys p = plane(0, 0);
		plane_info target = plane(0, 100).plane_info;
		run(0.02f);
		p.machinegun_firetime = 10;
		run(0.55f);
		// In the first 0.55 s the target loses 8 to 14 hp. The gun then overheats, and the target
		// ends at 40.
		Assert.InRange(target.plane_hp, 86, 92);
		run(3);
		Assert.True(p.machinegun_sys.overheat);
		Assert.Equal(40, target.plane_hp);
		p.machinegun_firetime = 0;
		run(2);
		// Heat outlasts the firing: the gun is still overheated 2 s after it stops, and is cleared
		// within another 1.2 s.
		Assert.True(p.machinegun_sys.overheat && p.machinegun_sys.machinegun_overheat_count > 0);
		run(1.2f);
		Assert.False(p.machinegun_sys.overheat);
	}

	[Fact]
	public void shotgun_hits_after_a_delay_then_reloads() {
		plane_sys p = plane(0, 0);
		plane_info target = plane(0, 40).plane_info;
		run(0.02f);
		p.shootgun_fire();
		Assert.Equal(-60, p.plane_addspeed);
		Assert.Equal(2, p.shootgun_sys.shootgun_reload);
		Assert.Equal(100, target.plane_hp);
		run(0.3f);
		int hp = target.plane_hp;
		// Shotgun hits only arrive after frames have run, and the hp loss is a multiple of 4. A
		// second shot during the 2 s reload deals nothing.
		Assert.True(hp < 100 && (100 - hp) % 4 == 0);
		p.shootgun_fire();
		run(0.3f);
		Assert.Equal(hp, target.plane_hp);
	}

	[Fact]
	public void sniper_bullet_flies_and_hits_after_a_delay() {
		plane_sys p = plane(0, 0);
		plane_info target = plane(0, 300).plane_info;
		run(0.02f);
		p.sniper_fire();
		Assert.Equal(-40, p.plane_addspeed);
		Assert.Equal(3, p.sniper_sys.sniper_reload);
		GameObject bullet = GameObject.Find("bullet");
		run(0.1f);
		Assert.InRange(bullet.transform.position.z, 60, 90);
		run(0.4f);
		Assert.Equal(100, target.plane_hp);
		run(0.2f);
		// A 20 hp sniper hit lands between 0.5 s and 0.7 s after firing, and the bullet object is
		// destroyed within 2.1 s.
		Assert.Equal(80, target.plane_hp);
		run(1.4f);
		Assert.False(bullet);
	}

	[Fact]
	public void shots_spare_the_shooter_and_its_group() {
		Transform team = new GameObject("red").transform;
		plane_sys p = plane(0, 0, team);
		plane_info mate = plane(0, 40, team).plane_info;
		run(0.02f);
		p.machinegun_firetime = 0.5f;
		p.shootgun_fire();
		p.sniper_fire();
		run(1);
		Assert.Equal(100, mate.plane_hp);
		Assert.Equal(100, p.plane_info.plane_hp);
	}
}

public class network_tests : game {
	[Fact]
	public void owner_state_reaches_its_copy() {
		uLink.Network.peerType = uLink.NetworkPeerType.Server;
		// Both planes share view id 5, and only the owner has isMine, so state flows from it to
		// the copy.
		plane_sys owner = plane(0, 0, null, 5, true), copy = plane(100, 0, null, 5, false);
		run(0.02f);
		owner.transform.eulerAngles = new Vector3(0, 90, 0);
		owner.plane_info.gotdamage(30, "foe", 0);
		owner.plane_info.dead = true;
		owner.do_addspeed(1);
		owner.machinegun_firetime = 1;
		run(0.5f);
		Assert.Equal(70, copy.plane_info.plane_hp);
		Assert.True(copy.plane_info.dead);
		Assert.True(copy.machinegun_firetime > 0 && copy.plane_addspeed > 1);
		Assert.Equal(90, copy.transform.eulerAngles.y, 1.0);
		// The copy starts 100 units away and has only partly moved toward the owner after 0.5 s.
		Assert.InRange(copy.transform.position.x, 30, 70);
		owner.do_yanjingshe(1);
		run(0.2f);
		Assert.True(copy.yanjingshe_time > 0 && copy.down_speed > 0.1f);
	}

	[Fact]
	public void disconnected_nothing_is_sent() {
		plane_sys owner = plane(0, 0, null, 5, true), copy = plane(100, 0, null, 5, false);
		run(0.02f);
		owner.plane_info.gotdamage(30, "foe", 0);
		run(0.5f);
		Assert.Equal(100, copy.plane_info.plane_hp);
		Assert.Equal(100, copy.transform.position.x);
	}

	[Fact]
	public void shots_fire_on_the_copies_and_damage_reaches_the_target_copies() {
		uLink.Network.peerType = uLink.NetworkPeerType.Client;
		// each peer's world: the shooter's at x 0, the target owner's at x 1000; the target is 20 ahead
		plane_sys shooter = plane(0, 0, null, 1, true), shooter_copy = plane(1000, 0, null, 1, false);
		plane(0, 20, null, 2, false);
		plane_info target_owner = plane(1000, 20, null, 2, true).plane_info;
		run(0.02f);
		shooter.shootgun_sys.shootgun_damage = shooter_copy.shootgun_sys.shootgun_damage = 2;
		shooter.sniper_sys.sniper_damage = shooter_copy.sniper_sys.sniper_damage = 7;
		shooter.shootgun_fire();
		shooter.sniper_fire();
		// Firing on the shooter starts the reload on its copy in the same frame, before any run.
		Assert.Equal(2, shooter_copy.shootgun_sys.shootgun_reload);
		Assert.Equal(3, shooter_copy.sniper_sys.sniper_reload);
		shooter_copy.machinegun_sys.machinegun_damage = 1;
		shooter_copy.machinegun_sys.machinegun_fire();
		run(0.3f);
		// only the shooter's own peer deals the damage: 25 pellets and one sniper shot, once
		Assert.Equal(100 - 25 * 2 - 7, target_owner.plane_hp);
	}
}
