/*
 * Moves the player's ball and applies its visual effects. Each game update rebuilds the ball's
 * velocity from a forward `speed` value. Contact and trigger handlers dispatch on the other
 * object's tag to surface-specific methods, which set `speed`, record `lastBlockId` and report
 * landing or take-off through OnGround. OnGround counts overlapping surfaces, so the ball only
 * becomes airborne once it has left all of them. After more than 40 unpaused airborne frames, a
 * fly effect starts; UpdateTexture chose that effect from the ball's texture index, and landing
 * stops it. Touching a DANGER object, or falling 30 below the plate generator, ends the run: it is
 * a win or a loss depending on how far along the level the ball got.
 */
using UnityEngine;
using Velsavel.Audio;
using DG.Tweening;
using System;

namespace Velsavel.Application.Entities
{
	public class Character : Ball
	{
		[System.Serializable]
		public struct AudioSources
		{
			public AudioSource boost;
			public AudioSource plate;
			public AudioSource trampoline;
		}

		[System.Serializable]
		public struct AudioSourcesStates
		{
			public Velsavel.Audio.State coin;
		}

		/// <summary>
		/// Effect family picked in UpdateTexture; StopFlyBurn reads it, and LIGHT also fires the
		/// three chain-lightning effects on landing.
		/// </summary>
		public enum EffType
		{
			NONE,
			LIGHT,
			FIRE,
			TELEPORT, 
			SHUI,
			SNOW,
			EffCount
		}

		[Header("Audio sources references")]
		public AudioSources audioSources;
		public AudioSourcesStates audioSourcesStates;

		[Header("Character references")]
		public Node content;
		public Node decoration;
		public ParticleSystem fireParticles;
		public ParticleSystem linghtParticles;
		public ParticleSystem teleParticles;
		public ParticleSystem shuiParticles;
		public ParticleSystem snowParticles;
		public ParticleSystem teleFollowParticles;
		public ParticleSystem teleHitParticles;
		public TrailRenderer trail1;
		public TrailRenderer trail2;
		public UVChainLightning uvLight1;
		public UVChainLightning uvLight2;
		public UVChainLightning uvLight3;

		[Header("Character settings")]
		public double rotationDecreaseFactor;
		/// <summary>
		/// Subtracted from `speed` on each UpdateGame call while airborne, never going below
		/// `speedMin`.
		/// </summary>
		public double speedDecreaseFactor;
		public double speedStart;
		public double speedMin;
		/// <summary>
		/// Velocity as it was just after UpdateGame set it.
		/// </summary>
		public Vector3 spedV;

		/// <summary>
		/// Forward (Z) velocity that UpdateGame writes on every call; surface handlers overwrite it
		/// on contact.
		/// </summary>
		public double speed;

		/// <summary>
		/// Degrees per frame that UpdateRotation spins the ball about the X axis; UpdateGame resets
		/// it to the current Z velocity.
		/// </summary>
		protected double rotation;
		/// <summary>
		/// Set to 1.0 by a trampoline and lowered by 0.01 on each UpdateGame call; it is the weight
		/// given to Math.Lerp for the extra vertical and forward terms.
		/// </summary>
		protected double trampoline;

		protected bool ground;
		/// <summary>
		/// Number of surfaces touched right now, kept at zero or above by OnGround.
		/// </summary>
		protected int grounds;
		/// <summary>
		/// True at creation and after a boost pad, cleared on landing; while it is true, a
		/// trampoline adds 10 to `speed` before the launch.
		/// </summary>
		protected bool boost;

		/// <summary>
		/// Latched by the first finish-plate contact; from then on UpdateGame forces a Y velocity
		/// of -100.
		/// </summary>
		private bool hasEnd;

		private bool hasBurn;
		/// <summary>
		/// Zero while grounded; takes the value 1 at take-off and is raised on each unpaused Update
		/// until it passes 40, which starts the burn.
		/// </summary>
		private int flyTime;
		private bool tunnel;
		/// <summary>
		/// Makes sure a DANGER contact changes the game state only once per life.
		/// </summary>
		private bool isDangerDied;
		/// <summary>
		/// Code of the last surface touched, sent with the lose event: 0 begin, 1 plate, 2 or 3
		/// slope, 4 tunnel, 5 disk, 6 roller.
		/// </summary>
		private int lastBlockId = 0;
		private ParticleSystem followParticles;
		private ParticleSystem flyParticles;
		private ParticleSystem hitParticles;

		/// <summary>
		/// Ball texture indices grouped by effect; UpdateTexture searches the lists in order light,
		/// fire, teleport, water, snow and stops at the first match.
		/// </summary>
		int[] lightIds = new int[]{2003, 2010, 2014, 2018, 4001, 4010, 5001, 5011};
		int[] fireIds = new int[]{2005, 2015, 2022, 4002, 4009, 5002, 5006, 5007};
		int[] teleIds = new int[]{2006, 2007, 2011, 2012, 2017, 2023, 4004, 5004};
		int[] waterIds = new int[]{2004, 2008, 2013, 4003, 5008, 5003, 5005};
		int[] snowIds = new int[]{2002, 2009, 2019, 2020, 5012, 5009, 5010};

		private EffType effType = EffType.NONE;

		/// <summary>
		/// Resets every per-life field, so a re-created character starts with no contacts, no
		/// effect and `boost` set, then applies the texture and effect again.
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();

			followParticles = null;
			flyParticles = null;
			hitParticles = null;
			effType = EffType.NONE;
			
			hasEnd = false;

			flyTime = 0;
			tunnel = false;

			isDangerDied = false;
			ground = false;
			grounds = 0;
			boost = true;
			hasBurn = false;
			trampoline = 0.0;
			rotation = 0.0;
			speed = 0.0;

			Node_Scale.SetScale(this, 1.0);
			Node_Position.SetPosition(this, 0.0, 0.0, 0.0);
			Node_Rotation.SetRotation(this, 0.0, 0.0, 0.0);

			UpdateTexture();
		}

		/// <summary>
		/// Stops and hides whichever effect particle systems UpdateTexture assigned.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			if(flyParticles != null) 
			{
				flyParticles.Stop();
				flyParticles.gameObject.SetActive(false);
			}
			if(followParticles != null) 
			{
				followParticles.Stop();
				followParticles.gameObject.SetActive(false);
			}
			if(hitParticles != null) 
			{
				hitParticles.Stop();
				hitParticles.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Routes by the other object's tag. The tag strings must match the scene tags exactly, and
		/// SLOP is the slope tag.
		/// </summary>
		protected virtual void OnCollisionEnter(Collision collision)
		{
			switch(collision.gameObject.tag)
			{
				case "SLOP": OnCollisionEnterWithSlope(collision); break;
				case "TUNNEL": OnCollisionEnterWithTunnel(collision); break;
				case "DANGER": OnCollisionEnterWithDanger(collision); break;
				case "BEGIN": OnCollisionEnterWithBegin(collision); break;
				case "DISK": OnCollisionEnterWithDisk(collision); break;
				case "ROLLER": OnCollisionEnterWithRoller(collision); break;
			}
		}

		protected virtual void OnCollisionExit(Collision collision)
		{
			switch(collision.gameObject.tag)
			{
				case "SLOP": OnCollisionExitWithSlope(collision); break;
				case "TUNNEL": OnCollisionExitWithTunnel(collision); break;
				case "BEGIN": OnCollisionExitWithBegin(collision); break;
				case "DISK": OnCollisionExitWithDisk(collision); break;
				case "ROLLER": OnCollisionExitWithRoller(collision); break;
			} 
		}

		protected virtual void OnCollisionStay(Collision collision)
		{
			switch(collision.gameObject.tag)
			{
				case "ROLLER": OnCollisionStayWithRoller(collision); break;
			}
		}

		/// <summary>
		/// Passes the tagged object's component along to the matching handler.
		/// </summary>
		protected virtual void OnTriggerEnter(Collider collider)
		{
			switch(collider.gameObject.tag)
			{
				case "PLATE": OnTriggerEnterWithPlate(collider, collider.gameObject.GetComponent<Plate>()); break;
				case "TRAMPOLINE": OnTriggerEnterWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>()); break;
				case "BOOST": OnTriggerEnterWithBoost(collider, collider.gameObject.GetComponent<Boost>()); break;
				case "COIN": OnTriggerEnterWithCoin(collider, collider.gameObject.GetComponent<Coin>()); break;
				case "FINISH": OnTriggerEnterWithFinishPlate(collider, collider.gameObject.GetComponent<FinishPlate>()); break;
			}
		}

		protected virtual void OnTriggerExit(Collider collider)
		{
			switch(collider.gameObject.tag)
			{
				case "PLATE": OnTriggerExitWithPlate(collider, collider.gameObject.GetComponent<Plate>()); break;
				case "FINISH": OnTriggerExitWithFinishPlate(collider, collider.gameObject.GetComponent<FinishPlate>()); break;
				case "JUMP": OnTriggerExitWithJump(collider); break;
			}
		}

		/// <summary>
		/// The starting block gives a slow 5.0 forward speed.
		/// </summary>
		protected virtual void OnCollisionEnterWithBegin(Collision collision)
		{
			lastBlockId = 0;
			speed = 5.0;
		}

		protected virtual void OnCollisionEnterWithDanger(Collision collision)
		{
			if(isDangerDied == false)
			{
				isDangerDied = true;

				AdsManager.Instance.UmEvent(AdsManager.DANGER_LOSE, "" + controller.counter.values.level);
				// Reaching the level end counts as a win even on death; for example z 950 plus
				// revive offset 60 against distance 1000 gives a win.
				if(Node_Position.GetPositionZ(this) + controller.counter.values.characterRevivePositionZ >= controller.counter.values.levelDistance)
					controller.ChangeState(Controller.State.GAMEWIN, 0);
				else
					controller.ChangeState(Controller.State.LOSE, 0);
			}
		}

		protected virtual void OnCollisionEnterWithSlope(Collision collision)
		{
			// Long slopes (leng above 71) are reported as block 3 and shorter ones as 2.
			if(collision.gameObject.transform.parent.GetComponent<Slope>().leng > 71)
			{
				lastBlockId = 3;
			}
			else
			{
				lastBlockId = 2;
			}
			speed = 40.0;
			OnGround(true);
		}

		protected virtual void OnCollisionEnterWithDisk(Collision collision)
		{
			lastBlockId = 5;
			Disk disk = collision.gameObject.transform.parent.GetComponent<Disk>();
			// Converts forward motion into a bounce; for example a Z velocity of 30 with jumpRate
			// 1.5 gives a Y velocity of 45.
			Node_Physics.SetVelocityY(this, Node_Physics.GetVelocityZ(this) * disk.jumpRate);
			speed = disk.GetSpeed();
			OnGround(true);
		}

		protected virtual void OnCollisionExitWithDisk(Collision collision)
		{
			OnGround(false);
		}

		protected virtual void OnCollisionEnterWithRoller(Collision collision)
		{
			lastBlockId = 6;
			Roller roller = collision.gameObject.transform.parent.GetComponent<Roller>();
			speed = roller.GetSpeed();
			OnGround(true);
			// A strong downward velocity presses the ball onto the roller.
			Node_Physics.SetVelocityY(this, -200);
		}

		protected virtual void OnCollisionExitWithRoller(Collision collision)
		{
			OnGround(false);
		}

		protected virtual void OnTriggerExitWithJump(Collider collider)
		{
			
			// Clamps the forward velocity to the range 50 to 80 and turns it into upward velocity
			// with no forward motion; for example z 95 becomes y 80 and z 0. Because `speed` is
			// then 0, airborne decay keeps it at `speedMin`.
			Vector3 v = Node_Physics.GetVelocity(this);
			if(v.z < 50.0f)
				v.z = 50.0f;
			else if(v.z > 80.0f)
				v.z = 80.0f;

			v.y = v.z;
			v.z = 0;
			speed = 0;
			Node_Physics.SetVelocity(this, v);

			OnGround(false);
		}

		protected virtual void OnCollisionStayWithRoller(Collision collision)
		{
		}

		protected virtual void OnCollisionExitWithSlope(Collision collision)
		{
			OnGround(false);
		}

		protected virtual void OnCollisionExitWithBegin(Collision collision)
		{
			tunnel = false;
			OnGround(false);
		}

		protected virtual void OnCollisionExitWithTunnelTop(Collision collision)
		{
			tunnel = false;
			speed = 40.0;
			OnGround(false);
		}

		/// <summary>
		/// Same effect as entering a tunnel: block 4, tunnel mode and speed 33.
		/// </summary>
		protected virtual void OnCollisionEnterWithTunnelTop(Collision collision)
		{
			lastBlockId = 4;
			tunnel = true;
			speed = 33.0;
			OnGround(true);
		}

		protected virtual void OnCollisionExitWithTunnel(Collision collision)
		{
			tunnel = false;
			speed = 40.0;
			OnGround(false);
		}

		/// <summary>
		/// Tunnel mode makes UpdateGame hold the Y velocity at -40 so the ball stays on the tunnel
		/// floor.
		/// </summary>
		protected virtual void OnCollisionEnterWithTunnel(Collision collision)
		{
			lastBlockId = 4;
			tunnel = true;
			speed = 33.0;
			OnGround(true);
		}

		protected virtual void OnCollisionExitWithPlate(Collision collision)
		{
			OnGround(false);
		}

		protected virtual void OnTriggerEnterWithCoin(Collider collider, Coin coin)
		{
			// Removes the coin, adds one currency to both the counter and the mission tracker, and
			// plays the coin's own sound.
			coin.Destroy(true);
			controller.counter.OnCurrency(1);
			controller.controllers.mission.OnCurrency(1);
			Sound.Play(coin.audioSources.coin, 1.0, audioSourcesStates.coin.Update(0.02));
		}

		protected virtual void OnTriggerEnterWithPlate(Collider collider, Plate plate)
		{
			lastBlockId = 1;
			// Half the plate's width is 6 times its X scale over 2, less a 0.1 margin. For
			// example, a plate at x 0 with scale 2 counts as inside for -5.9 < x < 5.9; a landing
			// outside that range gets a small upward bounce of 10.
			bool inside = transform.position.x > plate.transform.position.x + 0.1 - 6f * Node_Scale.GetScaleX(plate) / 2f && transform.position.x < plate.transform.position.x - 0.1 + 6f * Node_Scale.GetScaleX(plate) / 2f;
			if(!inside)
				Node_Physics.SetVelocityY(this, 10.0);

			speed = plate.GetSpeed();
			OnGround(true);

			// stop all plate tweens
			foreach(Plate p in controller.elements.plate.GetElements())
				if(p.states.create && p.GetIndex() == plate.GetIndex())
					p.StopTweens(false);

			Sound.Play(audioSources.plate, -1.0, -1.0);
		}

		// reach end plate
		protected virtual void OnTriggerEnterWithFinishPlate(Collider collider, FinishPlate plate)
		{
			speed = 40.0;
			OnGround(true);

			// Only the first entry plays the sound and schedules the win after a 1.5 delay.
			if(hasEnd == false)
			{
				hasEnd = true;
				Sound.Play(audioSources.plate, -1.0, -1.0);
				this.Sequence(Tweener_Delay.Delay(this, 1.5), Tweener_Misc.Finish(this, () => {
					controller.ChangeState(Controller.State.GAMEWIN, 0);
				}));
			}
		}

		protected virtual void OnTriggerExitWithPlate(Collider collider, Plate plate)
		{
			OnGround(false);
		}

		protected virtual void OnTriggerExitWithFinishPlate(Collider collider, FinishPlate plate)
		{
			OnGround(false);
		}

		protected virtual void OnTriggerEnterWithTrampoline(Collider collider, Trampoline trampoline)
		{
			// Take-off is reported before the launch, so the landing effects and the burn counter
			// reset first.
			OnGround(false);

			if(boost)
				speed += 10.0;

			// Launch height grows with the square of speed; for example speed 40 with boost
			// becomes 50 and adds 2500/100 = 25 to the Y velocity.
			Node_Physics.SetVelocity(this, Node_Physics.GetVelocityX(this), Node_Physics.GetVelocityY(this) + Math.Pow(speed, 2.0) / 100.0, Node_Physics.GetVelocityZ(this));
			this.trampoline = 1.0;
			speed = 0.0;

			// The trampoline zoom (FOV 70, then back to 60 over 2.0) plays only when no boost zoom
			// is running, and it is named so OnGround can find it.
			if(controller.cameras.main.GetTween("animation.boost") == null)
				controller.cameras.main.Sequence(
					controller.cameras.main.GetSequence().Append(controller.cameras.main.SetTween(controller.cameraMain.DOFieldOfView(70.0f, 0.3f).SetEase(Ease.InSine))),
					controller.cameras.main.GetSequence().Append(controller.cameras.main.SetTween(controller.cameraMain.DOFieldOfView(60.0f, 2.0f).SetEase(Ease.InOutSine))),
					Tweener_Misc.Name(controller.cameras.main, "animation.trampoline")
				);
			
			controller.controllers.mission.OnJump(1);
			Sound.Play(audioSources.trampoline, -1.0, -1.0);
		}

		protected virtual void OnTriggerEnterWithBoost(Collider collider, Boost boost)
		{
			speed += 20.0;
			this.boost = true;

			// Boost replaces any camera tween with a wider zoom (FOV 80, then 60 over 5.0). Its
			// name "animation.boost" is what the trampoline and landing code look for.
			controller.cameras.main.StopTweens(false);
			controller.cameras.main.Sequence(
				controller.cameras.main.GetSequence().Append(controller.cameras.main.SetTween(controller.cameraMain.DOFieldOfView(80.0f, 0.3f).SetEase(Ease.InSine))),
				controller.cameras.main.GetSequence().Append(controller.cameras.main.SetTween(controller.cameraMain.DOFieldOfView(60.0f, 5.0f).SetEase(Ease.InOutSine))),
				Tweener_Misc.Name(controller.cameras.main, "animation.boost")
			);

			controller.controllers.mission.OnBoost(1);
			Sound.Play(audioSources.boost, -1.0, -1.0);
		}

		protected virtual void OnGround(bool ground)
		{
			// Counts contacts so overlapping surfaces don't end the grounded state too early. For
			// example, entering a plate (1), entering a slope (2), then leaving the plate (1)
			// returns early and the ball stays grounded.
			grounds = ground ? grounds + 1 : System.Math.Max(grounds - 1, 0);
			if(!ground && grounds > 0)
				return;

			this.ground = ground;

			StopFlyBurn();

			if(this.ground)
			{
				boost = false;

				// The landing ring is spawned only when no ring is currently alive; it grows from
				// 0.2 to 2.0 while fading, then destroys itself.
				if(decoration.states.create == false)
				{
					decoration.Create(true);
					Node_Scale.SetScale(decoration, 0.2);
					Node_Color.SetFade(decoration, 1.0);
					decoration.Spawn(
						decoration.Sequence(Tweener_Scale.Scale(decoration, 0.13, 2.0)),
						decoration.Sequence(Tweener_Color.Fade(decoration, 0.13, 0.1), Tweener_Misc.Finish(decoration, () => {
							decoration.Destroy(true);
						}))
					);
				}

				// Loop named "animation" that spawns a streak every 0.05 while grounded; it stops
				// when the ball leaves the ground.
				this.Sequence(
					Tweener_Delay.Delay(this, 0.05), 
					Tweener_Misc.Finish(this, () => {
						var decoration = controller.elements.characterDecoration3.Create() as CharacterDecoration3; 
						double l = 10.0;
						Vector3 r = new Vector3(Math.Random(-0.25, 0.25), -1.0f, 0.0f);

						Node_Misc.SetParent(decoration, content, false);
						decoration.element.StopTweens(false);
						Node_Scale.SetScale(decoration.element, 0.5, Math.Random(1.0, 3.0), 1.0);
						Node_Position.SetPosition(decoration.element, 0.0, 0.0, 0.5);
						// Points the streak along its direction; for example r = (0, -1) gives
						// atan2 = -90 degrees, plus 90 equals 0.
						Node_Rotation.SetRotation(decoration.element, 0.0, 0.0, Math.Rad2Deg(Math.Atan2(r.y, r.x)) + 90.0);
						decoration.element.Sequence(
							Tweener_Move.MoveBy(decoration.element, 1.0, l * r.x, l * r.y, l * r.z),
							Tweener_Misc.Finish(decoration.element, () => {
								decoration.Destroy(true);
							})
						);
					}), 
					Tweener_Misc.Name(this, "animation"), 
					Tweener_Misc.Loops(this)
				);

				// Landing speeds up any running zoom tweens tenfold so they finish quickly.
				if(controller.cameras.main.GetTween("animation.boost") != null) 
					controller.cameras.main.GetTween("animation.boost").timeScale = 10f;
				if(controller.cameras.main.GetTween("animation.trampoline") != null) 
					controller.cameras.main.GetTween("animation.trampoline").timeScale = 10f;
			}
			else
			{
				// Starts the airborne frame counter that Update checks against 40.
				flyTime = 1;
				this.StopTween("animation");
			}
		}

		public virtual void OnMenu(){

		}

		public virtual void OnReady()
		{
			Create(true);

			// Visible but frozen until OnGame turns simulation on.
			Node_Physics.SetSimulate(this, false);
		}

		public virtual void OnGame()
		{
			Create(true);

			Node_Physics.SetSimulate(this, true);

			// The run starts at `speedStart` with a 20-degree spin, and the camera eases back to
			// FOV 60.
			speed = speedStart;
			rotation = 20.0;

			controller.cameras.main.Sequence(
				controller.cameras.main.GetSequence().Append(
					controller.cameras.main.SetTween(controller.cameraMain.DOFieldOfView(60.0f, 1.5f).SetEase(Ease.OutSine))
				)
			);
		}

		public virtual void OnLose()
		{
			Vibration.Vibrate(Vibration.Style.HEAVY);

			// Reports where the ball died, then shrinks it to zero over 0.1 and destroys it.
			AdsManager.Instance.UmEvent(AdsManager.LOSE_LAST_BLOCK, "" + lastBlockId);

			this.Sequence(
				Tweener_Scale.Scale(this, 0.1f, 0.0), 
				Tweener_Misc.Finish(this, () => {
					Destroy(true);
				})
			);
		}

		public virtual bool GetBoost()
		{
			return boost;
		}

		protected virtual void UpdateTexture()
		{
			// Effects from the previous life are stopped and hidden first, so only the newly
			// matched effect stays active.
			Node_Misc.SetTexture(this, "Balls/" + controller.environment.index.ball);
			
			// if you start again, must turn off from first use
			if(flyParticles!= null)
			{
				flyParticles.Stop();
				flyParticles.gameObject.SetActive(false);
			}
			if(followParticles != null) 
			{
				followParticles.Stop();
				followParticles.gameObject.SetActive(false);
			}
			if(hitParticles != null) 
			{
				hitParticles.Stop();
				hitParticles.gameObject.SetActive(false);
			}

			bool found = false;
			foreach(int id in lightIds)
			{
				if(id == controller.environment.index.ball)
				{
					effType = EffType.LIGHT;
					flyParticles =  linghtParticles;
					flyParticles.gameObject.SetActive(true);
					found = true;
					break;
				}
			}
			if(found == false)
			{
				foreach(int id in fireIds)
				{
					if(id == controller.environment.index.ball)
					{
						effType = EffType.FIRE;
						flyParticles =  fireParticles;
						flyParticles.gameObject.SetActive(true);
						found = true;
						break;
					}
				}
			}
			if(found == false)
			{
				foreach(int id in teleIds)
				{
					if(id == controller.environment.index.ball)
					{
						effType = EffType.TELEPORT;
						flyParticles =  teleParticles;
						flyParticles.gameObject.SetActive(true);
						// Only teleport balls use follow and hit particles; the follow particles
						// play at once and the hit particles play when a burn ends.
						followParticles = teleFollowParticles;
						followParticles.gameObject.SetActive(true);
						hitParticles = teleHitParticles;
						hitParticles.gameObject.SetActive(true);
						
						followParticles.Play(true);
						found = true;
						break;
					}
				}
			}
			if(found == false)
			{
				foreach(int id in waterIds)
				{
					if(id == controller.environment.index.ball)
					{
						effType = EffType.SHUI;
						flyParticles =  shuiParticles;
						flyParticles.gameObject.SetActive(true);
						found = true;
						break;
					}
				}
			}
			if(found == false)
			{
				foreach(int id in snowIds)
				{
					if(id == controller.environment.index.ball)
					{
						effType = EffType.SNOW;
						flyParticles =  snowParticles;
						flyParticles.gameObject.SetActive(true);
						found = true;
						break;
					}
				}
			}
		}

		public virtual void UpdateMenu()
		{
		}

		public virtual void UpdateGame()
		{
			// physics

			if(hasEnd)
			{
				// Priority: finished, then tunnel, then free flight. Only free flight keeps the
				// current Y velocity and adds the trampoline terms.
				Node_Physics.SetVelocity(this, Node_Physics.GetVelocityX(this), -100.0, speed);
			}
			else if(tunnel)
			{
				Node_Physics.SetVelocity(this, Node_Physics.GetVelocityX(this), -40.0, speed);
			}
			else
			{
				Node_Physics.SetVelocity(
					this, Node_Physics.GetVelocityX(this), 
					Node_Physics.GetVelocityY(this) + Math.Lerp(0.0, -0.01, trampoline), 
					speed + Math.Lerp(0.0, 40.0, trampoline)
				);
			}

			spedV = Node_Physics.GetVelocity(this);

			trampoline -= 0.01;

			rotation = Node_Physics.GetVelocityZ(this);

			if(ground == false)
			{
				// Airborne deceleration; for example speed 40 with factor 0.5 and minimum 20 falls
				// by 0.5 on each call until it reaches 20.
				speed = Math.Max(speedMin, speed - speedDecreaseFactor);
			}

			// Falling 30 below the generator's plate Y ends the run, using the same distance rule
			// as DANGER.
			if(Node_Position.GetPositionY(this) < controller.generator.components.plate.position.y - 30.0f)
			{
				if(Node_Position.GetPositionZ(this) + controller.counter.values.characterRevivePositionZ >= controller.counter.values.levelDistance)
					controller.ChangeState(Controller.State.GAMEWIN, 0);
				else
					controller.ChangeState(Controller.State.LOSE, 0);
			}
		}

		protected virtual void UpdateRotation()
		{
			// Spins about world X through the ball's own centre; negative values are treated as no
			// spin.
			transform.RotateAround(transform.position, new Vector3(1.0f, 0.0f, 0.0f), (float)Math.Max(0.0, rotation));
			rotation -= rotationDecreaseFactor;
		}

		protected virtual void UpdateContent()
		{
			// `content` copies the position but not the rotation, so streaks parented to it don't
			// spin with the ball.
			Node_Position.SetPosition(content, transform.position.x, transform.position.y, transform.position.z);
		}

		protected override void Update()
		{
			base.Update();

			if(pause.state == false)
			{
				UpdateRotation();
				UpdateContent();

				// The counter runs only while airborne; StartBurn's own flag stops it from running
				// more than once per flight.
				if(flyTime > 0)
				{
					flyTime++;
					if(flyTime > 40)
						StartBurn();
				}
			}
		}

		public virtual void StartBurn()
		{
			// Plays the fly particles and hides both trails, but only if an effect was assigned.
			if(!hasBurn)
			{
				hasBurn = true;
				//粒子开始  //Burn
				if(flyParticles != null)
				{
					flyParticles.Play();
					trail1.gameObject.SetActive(false);
					trail2.gameObject.SetActive(false);
				}
			}
		}

		public virtual void StopFlyBurn()
		{
			// Always resets the air counter; the rest runs only if a burn actually started.
			flyTime = 0;
			if(hasBurn)
			{
				if(effType == EffType.LIGHT)
				{
					uvLight1.StartLight(transform);
					uvLight2.StartLight(transform);
					uvLight3.StartLight(transform);
				}
				hasBurn = false;
				//粒子结束  //FlyBurn
				if(flyParticles != null)
				{
					flyParticles.Stop();
				}
				if(hitParticles != null)
				{
					hitParticles.Play(true);
				}
				trail1.gameObject.SetActive(true);
				trail2.gameObject.SetActive(true);
			}
		}
	}
}
