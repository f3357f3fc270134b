using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LanguageScreenSelectsEnglishThenStoresTheChoiceAndLoadsTheStartScreen()
	{
		CultureSelect culture = null;
		Scene.Load(0, () =>
		{
			Cursor.visible = false;
			Scene.Manager();
			Scene.Add<EventSystem>("EventSystem");
			culture = Scene.Add<CultureSelect>("CultureSelect");
			culture.gameObject.AddComponent<AudioSource>();
			culture.spanishButton = Scene.Add<Button>("Spanish");
			culture.englishButton = Scene.Add<Button>("English");
			culture.frenchButton = Scene.Add<Button>("French");
			culture.englishGo = culture.englishButton.gameObject;
		});
		Assert.True(Cursor.visible);
		Assert.Same(culture.englishGo, EventSystem.current.currentSelectedGameObject);

		culture.French();
		Assert.Same(culture.frenchButton.gameObject, EventSystem.current.currentSelectedGameObject);
		Assert.True(culture.GetComponent<AudioSource>().isPlaying);

		culture.SetLanguage(2);
		Host.Step();
		Assert.Equal(2, GameManager.gameManager.language);
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}
}
