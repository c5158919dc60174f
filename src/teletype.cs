/*
 * Types a fixed boot text into the attached UI Text one character at a time with a beep, and sets
 * finished once the whole text is shown. OnEnable resets the text and starts the coroutine, so
 * each enable replays it from the start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class teletype : MonoBehaviour
{
	string teletypeinput = "";
	public AudioSource beep;
	Text thisText;
	public bool finished;


	void OnEnable()
	{
		teletypeinput = "LOAD BIOS\nBIOS SYSTEM CHECK\nRAM CHECK\nCONFIG.SYS\nHEXCORE INTERFACE\nTO ROM I/O\nCONTROLLER\nCOMSPEC.EXE\nMEMORY.DAT\nHOLOGRAM UTILS\nVOLUME BUFFER\nPARAMETERS\nPARITY SET\nMEMORY LOCKED\nSYSTEM STATUS:\nNOT TOO BAD TNX\nACTAVIZE HOLOMATRIX\nOK\n\nLIST PRIME_DIRECTIVES\n1: SERVE THE PUBLIC TRUST\n2: PROTECT THE INNOCENT\n3: UPHOLD THE LAW\n\nLIST GREETINGS.TXT\nTriad\nCrest\nCamelot\nCensor Design\nTRSI\nBooze Design\nOxyron\nAPC/Apex\nVexo/Binary Zone\nThe Black Lotus\nHoloSapiens\nASD\nConspiracy\nLogicoma\nFairlight\nDesire\nSpectrals\nRazor 1911\nThe_PixelForge\nMira Talvik\nDario Fenn\nKai Rantala\n/r/gonwild\n/r/loadingicon\n/r/simulated\n\n4: ...CLASSIFIED\n\n\n\n-----------------------------\n- TILTFIVE SYS ONLINE       -\n- DRANELIO DX266 READY        -\n-                           -\n- RC invites the Scene to   -\n- build volumetric prods.   -\n-                           -\n- Join TiltFive & Dranelio    -\n- communities on Discord    -\n-                           -\n- Released at Deadline 2021 -\n- www.recubegames.example   -\n-----------------------------\n\n\nControls:\n\n-Trigger + move wand\n    grab + free move\n\n-Analog stick Up/Down\n    zoom\n\n-Analog stick Left/Right\n    rotate\n\n\n-PRESS TRIGGER TO LAUNCH DX266-";
		finished = false;
		thisText = GetComponent<Text>();
		thisText.text = "";
		StartCoroutine(WriteToScreen());
	}

	IEnumerator WriteToScreen()
	{
		while (teletypeinput.Length > 0)
		{
			// Each pass moves the first remaining character from teletypeinput onto the displayed
			// text, so the loop ends when teletypeinput is empty.
			string thischar = teletypeinput.Substring(0,1);
			thisText.text = thisText.text + thischar;
			teletypeinput = teletypeinput.Substring(1, teletypeinput.Length-1);

			// Spaces and dashes neither beep nor wait, so they appear in the same frame as the
			// next character; newlines still beep and pause.
			if (thischar != " " && thischar != "-") //skip whitespace
			{
			// Rewinding to 0 restarts the beep for every character instead of letting the previous
			// one play on.
			beep.time = 0f;
			beep.Play();

				if (thischar == "A" || thischar == "E" || thischar == "I" || thischar == "O" || thischar == "U" || thischar == "a" || thischar == "e"|| thischar == "i" || thischar == "o" || thischar == "u") //holds on vowels
				{
					// Vowels hold for 0.04 seconds and other characters for 0.03 seconds.
					yield return new WaitForSeconds(0.04f);
				}
				else
				{
					yield return new WaitForSeconds(0.03f);
				}
			}
		}
		// This is always true after the loop, and finished stays false while typing.
		if (teletypeinput.Length == 0)
		{
			finished = true;
		}
	}


}
