/*
 * Holds what the app's screens share: language, store, loading view, arena, game runner and
 * current level. Load picks the starting language and loads the level database. SelectTeam must
 * come before ChangeLevel, StartGame needs game, arena and a level, and Save reads the GameSession
 * that StartGame created.
 */
using System;
using Hello;
using RenvaTra.ProgrammableResource;
using UnityEngine;

public class ApplicationSession
{
	TeamSettings _selectedTeam;

	public int currentLevelFails{
		get;
		set;
	}

	public LocaleSetting locale{
		get;
		private set;
	}
	
	public UnibillStore store{
		get;
		set;
	}
	
	public LoadingView loadingView{
		get;
		set;
	}

	public Arena arena{
		get;
		set;
	}

	public LevelPack currentPack{
		get;
		set;
	}

	public LevelSettings currentLevel{
		get;
		private set;
	}

	public GameRunner game{
		get;
		set;
	}

	public GameSession gamesession{
		get;
		set;
	}

	public ViewManager viewmanager{
		get;
		set;
	}

	public bool isHomeTeam{
		get;
		private set;
	}

	public bool useLoadingGraphics{
		get{
			return loadingView != null;
		}
	}

	/// <summary>
	/// Falls back to the English setting when no setting has the code, so callers get null only if
	/// English is also absent.
	/// </summary>
	public LocaleSetting FindLocaleSetting(string pLanguageCode){
		LocaleSetting result = PRDatabase.GetFirstAttribute<LocaleSetting>(
			p => p.languageCode == pLanguageCode
		);

		return result != null ? result : FindLocaleSetting(ApplicationLanguages.Languages.ENGLISH);
	}

	public LocaleSetting FindLocaleSetting(ApplicationLanguages.Languages pLanguage){
		return PRDatabase.GetFirstAttribute<LocaleSetting>(
			p => p.language == pLanguage
		);
	}

	public void RefreshLanguage(){
		ChangeLanguage(locale.language);
	}

	public void ChangeLanguage(ApplicationLanguages.Languages pLanguage){
		LocaleSetting localeSetting = FindLocaleSetting(pLanguage);
		
		if(localeSetting != null){
			locale = localeSetting;
			ApplicationLanguages.languageCode = locale.languageCode;
			ApplicationLanguages.language = locale.language;
			
			ApplicationGlobalizer.LoadLanguage(locale.languageCode, () =>{
				if(viewmanager != null){
					GameObject go = viewmanager.gameObject;
					// Includes inactive meshes, so hidden views also get the new font; the offset
					// scales with height, so a fontOffset of 4 on a mesh with scale.y 0.5 applies
					// 2.
					foreach(tk2dTextMesh mesh in go.GetComponentsInChildren<tk2dTextMesh>(true)){
						LocaleOffset offset = mesh.GetComponent<LocaleOffset>();
						if(offset != null){
							offset.ApplyOffset(locale.fontOffset * mesh.scale.y);
						}
						mesh.font = locale.fontData;
						mesh.Commit();
					}
				}
			});
		}
		else{
			Debug.Log("No localeSetting Asset for " + pLanguage);
		}
	}

	public void ClearGame(){
		if(game != null){
			game.Clear();
			game = null;
		}
	}

	/// <summary>
	/// The runner is named after the level's scene ID, and the session returned by Setup is kept
	/// for Save.
	/// </summary>
	public void StartGame(Action pOnSuccess,Action pOnFail, Action<int> pOnStep, Action pOnScore, Action<bool> pOnChangeInteraction){
		game.arena = arena;
		game.gameObject.name = currentLevel.sceneID;
		gamesession = game.Setup();
		game.Play(pOnSuccess, pOnFail, pOnStep, pOnScore, pOnChangeInteraction);
	}
	
	public void PauseGame(){
		game.Pause();

		game.arena.arenaCamera.PauseGame();
	}

	public void ResumeGame(){
		game.Resume();

		game.arena.arenaCamera.ResumeGame();
	}

	public void Load(){
		string languageCode = ApplicationLanguages.languageCode;
		if(languageCode == "none"){
			// Only English and Chinese system languages, simplified and traditional included, map to
			// their own codes, and any other language falls back to "en".
			languageCode = Application.systemLanguage switch{
				SystemLanguage.English => "en",
				SystemLanguage.Chinese or SystemLanguage.ChineseSimplified or SystemLanguage.ChineseTraditional => "cn",
				_ => "en",
			};
		}
		// Goes through the setting's language because ChangeLanguage takes the enum rather than
		// the code.
		ChangeLanguage(FindLocaleSetting(languageCode).language);
		LevelDatabase.Load();
	}

	public bool didCheat{
		get;
		set;
	}

	public void Save(){
		//Was the player cheating at all while playing
		didCheat = (gamesession.turns < currentLevel.turns);

		int moves = Mathf.Max(gamesession.turns, currentLevel.turns);

		LevelSaveData data;

		// ChangeLevel always sets isHomeTeam, so the selected team is saved as the winner.
		if(isHomeTeam){
			data = new LevelSaveData(){
				identifier = currentLevel.identifier,
				winner = currentLevel.homeTeam.teamShortName,
				loser = currentLevel.awayTeam.teamShortName,
				turns = moves
			};
		}
		else{
			data = new LevelSaveData(){
				identifier = currentLevel.identifier,
				winner = currentLevel.awayTeam.teamShortName,
				loser = currentLevel.homeTeam.teamShortName,
				turns = moves
			};
		}

		LevelDatabase.Save(data, currentLevel);
	}

	TeamSettings GetTeam(string pTeamShort){
		return PRDatabase.GetFirstAttribute<TeamSettings>(
			p => p.teamShortName == pTeamShort
		);
	}

	/// <summary>
	/// Returns the first team that differs in both short name and colour tag.
	/// </summary>
	TeamSettings GetTeamExcept(string pTeamShort, TeamSettings.ColorTag pColorTag){
		return PRDatabase.GetFirstAttribute<TeamSettings>(
			p => p.teamShortName != pTeamShort &&
			     !(p.colorTag == pColorTag)
		);
	}

	public void ChangeLevel(LevelSettings pLevel){
		// The field is assigned before the null check, so a null level is stored and then throws.
		currentLevel = pLevel;
		
		if(currentLevel == null){
			throw new Exception("Level not found");
		}

		TeamSettings userChoice = _selectedTeam;
		TeamSettings opponent = currentLevel.GetMatchingTeam(userChoice);
		isHomeTeam = true;
		
		currentLevel.homeTeam = userChoice;
		currentLevel.awayTeam = opponent;
	}
	
	public void SelectTeam(TeamSettings pTeam){
		_selectedTeam = pTeam;
	}
}
