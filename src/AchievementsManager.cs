/*
 * Each public method turns one game event into achievement unlocks, one-step increments or
 * leaderboard scores, and each of these goes straight to GooglePlayManager.instance through
 * Unlock, Increment or Score. Init and SendGiftRequest subscribe a handler to a static
 * GooglePlayManager event before they start the request. The handler removes itself on the first
 * answer, so every call adds one handler for one result. Kills and heads off also change the
 * actual save, but only when GameManager has one.
 */
using UnityEngine;

/// <summary>
/// Reports the game's events to Google Play Games as achievements, incremental steps and leaderboard
/// scores, and keeps the save's kill statistics. Google Play keeps reports only while a player is signed
/// in.
/// </summary>
public class AchievementsManager {

	// ACHIEVEMENTS
	public const string COLLECTOR 			= "collector";
	public const string SPECIALIST 			= "specialist";
	public const string ROOKIE 				= "rookie";
	public const string VETERAN 			= "veteran";
	public const string LEGEND 				= "legend";
	public const string RESEARCHER 			= "researcher";
	public const string SURVIVOR 			= "survivor";
	public const string ULTIMATE_SURVIVOR 	= "ultimate_survivor";
	public const string GLADIATOR 			= "gladiator";
	public const string DEFENDER 			= "defender";
	public const string INSANE 				= "insane";
	public const string BUTTERFLY_EFFECT 	= "butterfly_effect";
	public const string CHAIN_REACTION 		= "chain_reaction";
	public const string ECOLOGIC 			= "ecologic";
	public const string HOTSPOT 			= "hotspot";
	public const string EFFICIENT 			= "efficient";
	public const string SNIPER_ELITE 		= "sniper_elite";
	public const string LEGENDARY_SNIPER 	= "legendary_sniper";
	public const string PROVIDENT 			= "provident";
	public const string CARNAGE 			= "carnage";
	public const string WEAPON 				= "weapon_";

	// INCREMENTAL ACHIEVEMENTS
	public const string ZOMBIE_KILLER 		= "zombie_killer";
	public const string CLOSE_COMBAT 		= "close_combat";
	public const string HEADHUNTER 			= "headhunter";
	public const string AMPUTATOR 			= "amputator";

	// LEADERBOARDS
	public const string LB_TIME_PLAYED 		= "time_played";
	public const string LB_COINS 			= "coins_earned";
	public const string LB_WAVES 			= "waves";
	public const string LB_ARENA 			= "arena";
	public const string LB_DEFENSE 			= "defense";
	public const string LB_LEVEL 			= "level_";
	public const string LB_RUNNER 			= "runner";
	public const string LB_SOCCER 			= "soccer";
	public const string LB_LAUNCHER 		= "launcher";

	/// <summary>
	/// Runs after sign-in: loading the player's achievements is one of the services the loading
	/// screen waits for.
	/// </summary>
	public void Init(){

		// A failed load is not counted, so the loading screen does not get this service.
		GooglePlayManager.ActionAchievementsLoaded += ActionAchievementsLoaded;
		GooglePlayManager.instance.LoadAchievements();
	}

	private void ActionAchievementsLoaded(GooglePlayResult result){

		GooglePlayManager.ActionAchievementsLoaded -= ActionAchievementsLoaded;

		if(result.isSuccess)
			GameManager.instance.loadedServices++;
	}

	/// <summary>
	/// The daily gift: the request goes to the player's friends and, once it is sent, the save is
	/// credited with its own gift (UseGift still keeps it to once a day).
	/// </summary>
	public void SendGiftRequest(){

		GooglePlayManager.ActionGiftRequestSent += ActionGiftRequestSent;
		// The request names SaveGame.GIFT as the amount and carries GameManager.instance.gift as
		// its payload.
		GooglePlayManager.instance.SendGiftRequest("A gift of $" + SaveGame.GIFT, GameManager.instance.gift);
	}

	private void ActionGiftRequestSent(GooglePlayResult result){

		GooglePlayManager.ActionGiftRequestSent -= ActionGiftRequestSent;

		// The result goes to analytics whether it succeeded or not; only a success credits the
		// save.
		GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "Gift: " + result.message, -1);

		if(result.isSuccess)
			GameManager.instance.GetActualSave().UseGift();
	}

	public void TimePlayed(float seconds){
		// Leaderboards take whole milliseconds, and the cast drops the fraction: 90.5678 seconds
		// becomes 90567.
		Score(LB_TIME_PLAYED, (long)(seconds * 1000));
	}

	public void EarnCoins(SaveGame save){
		// The score is what the save has earned, as save.Earned() reports it, not the money it
		// holds now.
		Score(LB_COINS, save.Earned());
	}

	public void BuyWeapon(Weapon.WpnType wpnType){
		// The achievement id is the prefix plus the weapon type's enum name in lower case, so
		// every weapon type needs an achievement with that id.
		Unlock(WEAPON + wpnType.ToString().ToLower());
	}

	public void Collector(){ Unlock(COLLECTOR); }

	public void Specialist(){ Unlock(SPECIALIST); }

	public void Rookie(){ Unlock(ROOKIE); }

	public void Veteran(){ Unlock(VETERAN); }

	public void Legend(){ Unlock(LEGEND); }

	public void Researcher(){ Unlock(RESEARCHER); }

	public void Survivor(){ Unlock(SURVIVOR); }

	public void UltimateSurvivor(){ Unlock(ULTIMATE_SURVIVOR); }

	public void Insane(){ Unlock(INSANE); }

	public void ButterFlyEffect(){ Unlock(BUTTERFLY_EFFECT); }

	public void ChainReaction(){ Unlock(CHAIN_REACTION); }

	public void Ecologic(){ Unlock(ECOLOGIC); }

	public void Hotspot(){ Unlock(HOTSPOT); }

	public void Efficient(){ Unlock(EFFICIENT); }

	public void SniperElite(){ Unlock(SNIPER_ELITE); }

	public void LegendarySniper(){ Unlock(LEGENDARY_SNIPER); }

	public void Provident(){ Unlock(PROVIDENT); }

	public void Carnage(){ Unlock(CARNAGE); }

	/// <summary>
	/// Every kill counts in the save; melee kills also count as close combat.
	/// </summary>
	public void ZombieDie(LevelManager.DamageType dmgType){

		SaveGame sg = GameManager.instance.GetActualSave();

		// With no save, the kill is not counted locally, but the Google Play increments below are
		// still sent.
		if(sg != null){
			sg.Kill();

			if(dmgType == LevelManager.DamageType.Melee)
				sg.CQC();
		}

		Increment(ZOMBIE_KILLER);

		// A melee kill advances both zombie_killer and close_combat by one step.
		if(dmgType == LevelManager.DamageType.Melee)
			Increment(CLOSE_COMBAT);
	}

	public void HeadOff(LevelManager.DamageType dmgType){

		SaveGame sg = GameManager.instance.GetActualSave();

		if(sg != null)
			sg.HeadOff();

		Increment(HEADHUNTER);
	}

	public void ArmOff(LevelManager.DamageType dmgType){
		// Arms off count only on Google Play; the save keeps no count of them.
		Increment(AMPUTATOR);
	}

	public void WaveCompleted(int wave){
		Score(LB_WAVES, wave);
	}

	public void BattleFinish(int wave){
		Unlock(GLADIATOR);
		// Each finished battle unlocks gladiator again and submits its wave as the arena score.
		Score(LB_ARENA, wave);
	}

	public void DefenderWin(float time){
		Unlock(DEFENDER);
		// The defense time is sent in milliseconds, cut down like TimePlayed.
		Score(LB_DEFENSE, (long)(time * 1000));
	}

	public void LevelFinish(int level, float score){
		// Each level has its own leaderboard: level 3 goes to "level_3". The score is truncated,
		// so 1234.9 is sent as 1234.
		Score(LB_LEVEL + level, (long)score);
	}

	public void RunnerDie(int meters){
		Score(LB_RUNNER, meters);
	}

	public void Goal(int goals){
		Score(LB_SOCCER, goals);
	}

	public void NewShot(int score){
		Score(LB_LAUNCHER, score);
	}

	protected void Unlock(string achievement){
		GooglePlayManager.instance.UnlockAchievement(achievement);
	}

	protected void Increment(string achievement){
		// Every call is exactly one step, so an achievement that needs 100 kills needs 100 calls.
		GooglePlayManager.instance.IncrementAchievement(achievement, 1);
	}

	protected void Score(string leaderboard, long score){
		GooglePlayManager.instance.SubmitScore(leaderboard, score);
	}
}
