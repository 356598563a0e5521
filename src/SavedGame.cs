/*
 * Stores one checkers game as a binary file named by its uid under the persistent data path, with
 * the next free uid in a separate counter file and per-mode game counts in PlayerPrefs. save
 * writes fields in a fixed order and the uid constructor reads them back in that same order, so
 * both must change together. Saved uids stay contiguous from 0 to the counter minus one: incrUID
 * hands out the next uid and delete shifts later files down to fill the gap.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class SavedGame
{
	/// <summary>
	/// Cached next free uid; while it is 0, globalUid reads it again from the counter file.
	/// </summary>
	public static int global_uid;
	public int uid;
	public long date;
	public List<Move> moves;

	public int aiLvl;
	public bool pvp;
	public bool playedWhite;

	// Variables jeu
	public bool whiteToPlay;
	public float timeWhite;
	public float timeBlack;
	public float timeAddonWhite;
	public float initialTime;
	public int size;
	public bool take_rev;
	public bool long_dames;
	public bool must_take;
	public Piece.Color pawnColor;
	public Piece.Color[][] piecesColors;
	public Piece.Kind[][] piecesKinds;

	public SavedGame()
	{
		Debug.Log("uid = "+uid);
	}

	public SavedGame(int uid)
	{
		this.uid = uid;

		string path = filename(uid);
		
		Stream fileStream = File.Open(path, FileMode.Open);
		
		if(fileStream == null)
		{
			throw new Exception("Partie invalide "+uid);
		}
		
		int i;
		// The stored uid is read only to skip it; this.uid comes from the argument, which matches
		// the file name even after delete renames files.
		readInt(fileStream, out i);

		readLong(fileStream, out this.date);
		
		readInt(fileStream, out i);
		// Each move is four ints: fromX, fromY, toX, toY.
		this.moves = new List<Move>(i);
		for(int j=0; j<i; j++)
		{
			Move m = new Move();
			this.moves.Add(m);
			readMove(fileStream, m);
		}
		readInt(fileStream, out this.aiLvl);
		readBool(fileStream, out this.playedWhite);


		{
			readBool(fileStream, out this.whiteToPlay);
			readBool(fileStream, out this.take_rev);
			readBool(fileStream, out this.long_dames);
			readBool(fileStream, out this.must_take);
			long pc;
			readLong(fileStream, out pc);
			// pawnColor takes 8 bytes on disk, matching writeLong in save.
			this.pawnColor = (Piece.Color)pc;
			readInt(fileStream, out this.size);
			// Size is forced to 6, 8 or 10: below 6 becomes 6, above 10 becomes 10, and 7 or 9
			// become 8, so a stored 9 loads an 8x8 board.
			if(this.size<6) this.size=6;
			if(this.size>10) this.size=10;
			if(this.size==7) this.size=8;
			if(this.size==9) this.size=8;
			readFloat(fileStream, out this.timeWhite);
			readFloat(fileStream, out this.timeBlack);
			readFloat(fileStream, out this.timeAddonWhite);
			readFloat(fileStream, out this.initialTime);
			

			piecesColors = new Piece.Color[this.size][];
			piecesKinds = new Piece.Kind[this.size][];

			// Cells are stored row by row, y outer and x inner, each as a color int then a kind
			// int.
			for(int y=0 ; y<this.size ; y++)
			{
				piecesColors[y] = new Piece.Color[this.size];
				piecesKinds[y] = new Piece.Kind[this.size];

				for(int x=0 ; x<this.size ; x++)
				{
					int c;
					readInt(fileStream, out c);
					this.piecesColors[y][x] = (Piece.Color)c;
					
					int k;
					readInt(fileStream, out k);
					this.piecesKinds[y][x] = (Piece.Kind)k;
				}
			}


		}

		readBool(fileStream, out this.pvp);
	
		fileStream.Close();
	}

	// Comptage partie sauvegardees
	private static string filePathNUM = Application.persistentDataPath + "/checkers_num_.bin";

	private static void Incr(string s)
	{
		int n = PlayerPrefs.GetInt(s);
		PlayerPrefs.SetInt(s, n+1);
		PlayerPrefs.Save();
	}
	// return true if 0
	private static bool Decr(string s)
	{
		// Returns true when the count was 1 before this call, meaning it has just reached 0.
		int n = PlayerPrefs.GetInt(s);
		PlayerPrefs.SetInt(s, n-1);
		PlayerPrefs.Save();
		return n == 1;
	}
	public static int npvp() { return PlayerPrefs.GetInt("nbr_game_pvp"); }
	public static int nai() { return PlayerPrefs.GetInt("nbr_game_ai"); }

	private static string filename(int uid)
	{
		return  Application.persistentDataPath + "/checkers_data_" + uid + ".bin";
	}

	public static void delete(ReplayScript exActif)
	{
		if (exActif == null)
						return;
		int gluid = globalUid();
		File.Delete(filename(exActif.game.uid));
		// With uids 0 to 4 and counter 5, deleting 2 moves file 3 to 2 and file 4 to 3, then the
		// counter drops to 4.
		for (int i = exActif.game.uid; i < gluid-1; i++)
		{
			File.Move(filename(i+1), filename(i));
		}
		decrUID();
		if (exActif.game.pvp) {
			// Removing the last game of that mode goes back to the home scene.
			if (Decr("nbr_game_pvp"))
				LoadSceneScript.LoadLevel("home");
		} else {
			if (Decr("nbr_game_ai"))
				LoadSceneScript.LoadLevel("home");
		}
	}

	public static int globalUid()
	{
		if(global_uid == 0)
		{
			if (File.Exists(filePathNUM))
			{
				Stream fileStreamNUM = File.Open(filePathNUM, FileMode.Open);
				readInt(fileStreamNUM, out global_uid);
				fileStreamNUM.Close();
			}
			else
			{
				global_uid = 0;
			}
		}
		return global_uid;
	}

	public void incrUID()
	{
		Debug.Log("INCREMENTATION D'UID");
		globalUid();
		// Gives this game the current counter and persists counter+1: with counter 3, uid becomes
		// 3 and the file stores 4.
		uid = global_uid++;
		Stream fileStreamNUM = File.Open(filePathNUM, FileMode.Create);
		writeInt(fileStreamNUM, global_uid);
		fileStreamNUM.Close();
	}
	public static void decrUID()
	{
		globalUid();
		global_uid--;
		Stream fileStreamNUM = File.Open(filePathNUM, FileMode.Create);
		writeInt(fileStreamNUM, global_uid);
		fileStreamNUM.Close();
	}

	public void save()
	{
		// Every call adds one to the mode's count, even when this uid was saved before.
		if(pvp)
			Incr("nbr_game_pvp");
		else
			Incr("nbr_game_ai");

		string path = filename(uid);

		Stream fileStream = File.Open(path, FileMode.Create);
		
		writeInt(fileStream, uid);
		writeLong(fileStream, date);
		writeInt(fileStream, moves.Count);
		for(int i = 0; i < moves.Count; i++)
		{
			writeMove(fileStream, moves[i]);
		}
		writeInt(fileStream, aiLvl);
		writeBool(fileStream, playedWhite);

		writeBool (fileStream, whiteToPlay);
		writeBool (fileStream, take_rev);
		writeBool (fileStream, long_dames);
		writeBool (fileStream, must_take);
		// The enum is cast to int and widened to a long, taking 8 bytes.
		writeLong (fileStream, (int)pawnColor);
		writeInt (fileStream, size);
		writeFloat (fileStream, timeWhite);
		writeFloat (fileStream, timeBlack);
		writeFloat (fileStream, timeAddonWhite);
		writeFloat (fileStream, initialTime);
			
		for(int y=0 ; y<size ; y++)
		{
			for(int x=0 ; x<size ; x++)
			{
				writeInt(fileStream, (int)piecesColors[y][x]);
				writeInt(fileStream, (int)piecesKinds[y][x]);
			}
		}

		writeBool(fileStream, pvp);

		fileStream.Close();
	}

	private void writeMove (Stream fileStream, Move m)
	{
		writeInt(fileStream, m.fromX);
		writeInt(fileStream, m.fromY);
		writeInt(fileStream, m.toX);
		writeInt(fileStream, m.toY);
	}
	
	private void readMove (Stream fileStream, Move m)
	{
		readInt(fileStream, out m.fromX);
		readInt(fileStream, out m.fromY);
		readInt(fileStream, out m.toX);
		readInt(fileStream, out m.toY);
	}

	private static void writeInt (Stream fileStream, int i)
	{
		// BitConverter uses the machine's byte order, so files carry that order.
		byte[] b = System.BitConverter.GetBytes(i);
		fileStream.Write(b, 0, 4);
	}
	
	private static void readInt (Stream fileStream, out int i)
	{
		byte[] b = new byte[4];
		fileStream.Read(b, 0, 4);
		i = System.BitConverter.ToInt32(b, 0);
	}

	private void writeLong (Stream fileStream, long l)
	{
		byte[] b = System.BitConverter.GetBytes(l);
		fileStream.Write(b, 0, 8);
	}
	
	private void readLong (Stream fileStream, out long l)
	{
		byte[] b = new byte[8];
		fileStream.Read(b, 0, 8);
		l = System.BitConverter.ToInt64(b, 0);
	}

	private void writeFloat (Stream fileStream, float value)
	{
		byte[] b = System.BitConverter.GetBytes(value);
		fileStream.Write(b, 0, 4);
	}
	
	private void readFloat (Stream fileStream, out float value)
	{
		byte[] b = new byte[4];
		fileStream.Read(b, 0, 4);
		value = System.BitConverter.ToSingle(b, 0);
	}

	private void writeBool (Stream fileStream, bool value)
	{
		fileStream.WriteByte((byte)(value ? 1 : 0));
	}
	
	private void readBool (Stream fileStream, out bool value)
	{
		byte[] b = new byte[1];
		fileStream.Read(b, 0, 1);
		// Only a byte equal to 1 reads as true.
		value = (b[0]==1);
	}

};
