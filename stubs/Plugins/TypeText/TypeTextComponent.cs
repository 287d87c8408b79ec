// Stand-in for the typewriter text plug-in: TypeText types a Text's new text one character at a time, waiting
// speed seconds of game time after each, on a TypeTextComponent it keeps on the Text's object, then calls back.
// Stopping the component's coroutines (a skip) leaves the text as far as it was typed.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TypeTextComponent : MonoBehaviour
{
	internal IEnumerator Type(Text label, string text, float speed, Action onComplete)
	{
		text = text ?? "";
		for (int i = 1; i <= text.Length; i++)
		{
			label.text = text.Substring(0, i);
			yield return new WaitForSeconds(speed);
		}
		if (onComplete != null)
			onComplete();
	}
}

public static class TypeTextComponentUtility
{
	public static void TypeText(this Text label, string text, float speed, Action onComplete = null)
	{
		TypeTextComponent typer = label.GetComponent<TypeTextComponent>();
		if (typer == null)
			typer = label.gameObject.AddComponent<TypeTextComponent>();
		typer.StopAllCoroutines();
		label.text = "";
		typer.StartCoroutine(typer.Type(label, text, speed, onComplete));
	}
}
