/*
 * Plays and stops sounds through one persistent component with several channels: one for music,
 * one for voice, a looping channel named atoms, a test channel, and two pools of reusable one-shot
 * channels for system and effect sounds. Each channel is an audioDatas that wraps one AudioSource
 * routed to an AudioMixer group, which Awake looks up by name. Channels load clips by file name
 * through binaryLoad and remember the file they hold, so a repeat request for the same file can be
 * skipped. Music changes run through DOTween fades: the next track waits in m_playDeley until the
 * fade-out completes and StopPlayDelayBgm starts it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

namespace CoreSystem
{
    public class SoundManager5 : ComponentsControlBase
    {
		/// <summary>
		/// Must be assigned before Awake runs, because Awake reads the Master, Bgm, System, Fx,
		/// Voice and test groups from it; SetControlComponents fills it through CheckAttachAudio.
		/// </summary>
		public AudioMixer audioMixer;

		//　音声データ system
		public List<audioDatas> audios;
		//　音声データ fx
        public List<audioDatas> audiox;
        /// <summary>
        /// Awake creates each of these channels only while it is still null: voice goes to a Voice
        /// group, atoms plays looping sounds on the Fx group, bgm plays music, and test previews
        /// clips on the test groups.
        /// </summary>
        public audioDatas voice;
        public audioDatas atoms;
        public audioDatas bgm;
        public audioDatas test;
        /// <summary>
        /// Length in seconds of the volume ramp in _StopFade; only StopFadeSound on the system pool
        /// uses it.
        /// </summary>
        public float fadeTime = 1f;

        /// <summary>
        /// Awake reads these pool sizes when it builds audiox and audios. The play and stop loops
        /// also index the pools up to these counts, so the counts must still match the pool sizes
        /// after Awake. The defaults give five effect channels and three system channels.
        /// </summary>
        public int FxCountMax = 5;
        public int SystemCountMax = 3;

        int m_FxCount;
        int m_SystemCount;

        /// <summary>
        /// Awake resolves these mixer groups by name. MstMixer serves only to reach the mixer for
        /// GetFloat. VoiceMixer keeps every group matching Voice, so PlayVoice can pick one by
        /// index.
        /// </summary>
        AudioMixerGroup MstMixer;
        AudioMixerGroup BgmMixer;
        AudioMixerGroup SystemMixer;
        AudioMixerGroup[] VoiceMixer;
        AudioMixerGroup FxMixer;
        AudioMixerGroup TestMixer;
        AudioMixerGroup TestChildMixer;
        /// <summary>
        /// Optional existing AudioSource for the music channel; when it is null, Awake adds a new
        /// source for bgm instead.
        /// </summary>
        public AudioSource bgmAudio;

        /// <summary>
        /// audioデータ
        /// </summary>
        public class audioDatas
        {
            /// <summary>
            /// Each audioDatas is one channel. It owns or borrows this AudioSource, records the
            /// file it plays so PlayCheck can skip repeats, and loads clips through PlayLoader.
            /// </summary>
            public AudioSource Source;
            /// <summary>
            /// The file and clip Play overloads set this and Stop clears it. PlayVoice passes its
            /// loop flag here, and StopVoiceCheck reads it to leave looping voices playing.
            /// </summary>
            public bool next;

            // 再生時バックアップ用
            public string name = string.Empty;
            /// <summary>
            /// Holds the name of the assigned file, or the clip's name for clips, and is empty
            /// after Stop. PlayCheck, PlayAtoms, PlayVoice and the music methods compare against
            /// it.
            /// </summary>
            public string file = string.Empty;
            /// <summary>
            /// Reads and writes the AudioSource volume directly, and the DOTween fades drive the
            /// same value. Stop and the file and clip Play overloads reset it to 1.
            /// </summary>
            public float Volume { set { Source.volume = value; } get { return Source.volume; } }

            public float masterVolume = 1f;
            public bool loop;
            public binaryLoad.LoadType mode;

            /// <summary>
            /// Snapshot that PlayStor writes and PlayRestor reads back.
            /// </summary>
            string m_fileBackup = string.Empty;
            bool m_nextBackup;
            bool m_nextLoop;
            bool m_loopBackup;
            binaryLoad.LoadType m_modeBackup;
            float m_VolumeBackup = 1f;

            SoundManager5 parent;

            /// <summary>
            /// Reuses aus when one is given; otherwise it adds a new AudioSource to ob, so each
            /// channel built without a source adds one more component to the manager's GameObject.
            /// </summary>
            public audioDatas(GameObject ob, string nm, float ms, AudioSource aus, AudioMixerGroup agrp, SoundManager5 pa)
            {
                parent = pa;
                name = nm;

                if (aus != null)
                {
                    Source = aus;
                }
                else
                {
                    Source = ob.AddComponent<AudioSource>();
                }

				Source.outputAudioMixerGroup = agrp;

                // Keeps the source silent until a Play call.
                Source.playOnAwake = false;

                next = false;
                setVolume(ms);

            }

            /// <summary>
            /// audioclip削除
            /// </summary>
            public void DestroyClip()
            {
            }

            /// <summary>
            /// Records ms as masterVolume and returns the source to full volume.
            /// </summary>
            public void setVolume(float ms)
            {
                masterVolume = ms;
                Volume = 1f;
            }

            /// <summary>
            /// Stop runs first because it clears file, next and volume. The new file, mode, loop
            /// and next are set after it so that reset does not wipe them. dl is the delay in
            /// seconds handed to PlayDelayed.
            /// </summary>
            public void Play(string fn, float dl, bool lp, bool nx, binaryLoad.LoadType md)
            {
                Stop();
                DestroyClip();

                file = fn;
                mode = md;
                loop = lp;

                // PlayLoader picks the file extension from this channel's name. A null result
                // leaves the source with no clip.
                Source.clip = PlayLoader(file, mode);
                Source.loop = loop;

                Volume = 1f;

                Source.PlayDelayed(dl);

                next = nx;
            }
			
			/// <summary>
			/// Same as the five-argument Play but starts partway in. tm is a fraction of the clip
			/// length, so a 120 s clip with tm 0.25 starts at 30 s. The seek is set before
			/// PlayDelayed, so the delayed start begins at that point.
			/// </summary>
			public void Play(string fn, float dl, bool lp, bool nx, binaryLoad.LoadType md, float tm)
            {
                Stop();
                DestroyClip();

                file = fn;
                mode = md;
                loop = lp;

                Source.clip = PlayLoader(file, mode);
                Source.loop = loop;

                Volume = 1f;

				Source.time = Source.clip.length * tm;

                Source.PlayDelayed(dl);

                next = nx;
            }
			
			/// <summary>
			/// Seeks to fraction tm of the loaded clip and plays at once, without reloading or
			/// touching file. PlayPar returns the same kind of fraction, so a value read there can
			/// be passed back here.
			/// </summary>
			public void PlayPause(float tm)
            {
                Source.time = Source.clip.length * tm;
                Source.Play();
            }

            /// <summary>
            /// Plays a clip that is already loaded, so it skips DestroyClip and PlayLoader. file
            /// takes the clip's name so the clip overload of PlayCheck can compare by name.
            /// </summary>
            public void Play(AudioClip fn, float dl, bool lp, bool nx, binaryLoad.LoadType md)
            {
                Stop();
                file = fn.name;
				mode = md;
				loop = lp;

                Source.clip = fn;
				Source.loop = loop;

                Volume = 1f;

                Source.PlayDelayed(dl);

                next = nx;
            }
			
			/// <summary>
			/// Plays whatever clip the source holds and leaves file, loop, next and volume as they
			/// are.
			/// </summary>
			public void Play()
            {
                Source.Play();
            }

            /// <summary>
            /// Starts fn only when it is not the file already assigned. Because Stop empties file,
            /// the same file plays again once the channel has been stopped.
            /// </summary>
            public void PlayCheck(string fn, float dl, bool lp, bool nx, binaryLoad.LoadType md)
            {
                if (file != fn)
                {
                    Play(fn, dl, lp, nx, md);
                }
            }

            /// <summary>
            /// Clip version of the check above. It compares by clip name, so two different clips
            /// that share a name count as the same file.
            /// </summary>
            public void PlayCheck(AudioClip fn, float dl, bool lp, bool nx, binaryLoad.LoadType md)
            {
                if (file != fn.name)
				{
                    Play(fn, dl, lp, nx, md);
				}
            }
			
			//--------
			// 再生中データの一時待避
			//--------
			public void PlayStor()
            {
                // Saves file, next, loop, mode and the current volume without stopping playback,
                // for a later PlayRestor.
                m_fileBackup = file;
                m_nextBackup = next;
                m_loopBackup = loop;
				m_modeBackup = mode;
				m_VolumeBackup = Source.volume;
            }
			
            //--------
            // 一時待避分の再生
            //--------
            public void PlayRestor()
            {
                // Restores only when a file was saved and that file was looping; a saved one-shot
                // sound is not replayed. The clip is reloaded and starts from its beginning. The
                // backup stays in place, so a second restore starts it again.
                if (m_fileBackup != string.Empty)
                {
				    if (m_loopBackup == true)
				    {
                        Stop();
                        file = m_fileBackup;
                        Source.clip = PlayLoader(m_fileBackup, m_modeBackup);
                        Source.loop = m_loopBackup;
                        Source.volume = m_VolumeBackup;
                        Source.Play();
                        next = m_nextBackup;
                    }
                }
            }

			//----
			// 再生中時間	0 : 0 ～ 1
			//----
            public float PlayPar()
            {
                // Playback position as a fraction of the clip length: 30 s into a 120 s clip gives
                // 0.25.
                return Source.time / Source.clip.length;
            }

			//----
            // 再生停止
			//----
            public void Stop()
            {
                // file, volume and next are reset even when nothing was playing. This also brings
                // a faded-out music source back to volume 1 for its next track.
                if (Source.isPlaying)
                {
                    Source.Stop();
                }

                file = string.Empty;
                Volume = 1;
                next = false;
            }

			//----
			// 再生一時停止
			//----
            public void Pause()
            {
                // Pausing keeps file, so PlayCheck with the same file does not restart it.
                if (Source.isPlaying)
                {
                    Source.Pause();
                }
            }

			//----
			// 全情報リセット
			//----
            public void Reset()
            {
                // Clears name, file, volume and next but leaves the source and its clip alone, so
                // a playing sound keeps playing.
                name = string.Empty;
                file = string.Empty;
                Volume = 1;
                next = false;
            }

			//----
			// 再生時にロードする
			// File.Name指定からAudioClipを返す
			//----
            AudioClip PlayLoader(string fn, binaryLoad.LoadType md)
            {
                AudioClip ret = null;
                
                // The extension depends on the channel's name at call time: the music channel
                // loads only .wav, while other channels try .ogg and fall back to .wav. PlaySound
                // and PlaySystem overwrite name with the caller's label, so a pool entry given the
                // label bgm also loads only .wav.
                if (name == "bgm")
                {
                    ret = binaryLoad.AudioLoad(fn + ".wav");
                }
                else
                {
                    ret = binaryLoad.AudioLoad(fn + ".ogg");
                    if (ret == null)
                    {
                        ret = binaryLoad.AudioLoad(fn + ".wav");
                    }
                }

                return ret;
            }
        }

		// 自動登録
		public binaryLoad.LoadType bgmmodes = binaryLoad.LoadType.Auto;
        /// <summary>
        /// Load types passed to Play for music (bgmmodes) and for the other channels (modes) when a
        /// caller gives none.
        /// </summary>
        public binaryLoad.LoadType modes = binaryLoad.LoadType.Auto;

        string compName = "SoundObject";
        /// <summary>
        /// File name of the music waiting to start after the current fade-out; empty means nothing
        /// is pending. StopPlayBgm and StopPlayBgmSkip set it, StopPlayDelayBgm consumes it and
        /// StopBgm cancels it.
        /// </summary>
        string m_playDeley = string.Empty;

        // ---------------------
        // 自動設定
        // ---------------------
        public override void ResetControlComponents()
        {
            // Returns the mixer and load types to their defaults, then looks the mixer up again.
            audioMixer = null;

            bgmmodes = binaryLoad.LoadType.Auto;
            modes = binaryLoad.LoadType.Auto;

            SetControlComponents();
        }

        // ---------------------
        // 自動設定
        // ---------------------
        public override void SetControlComponents()
        {
            audioMixer = CheckAttachAudio(audioMixer, "coreAudioMixer");
        }
		
		/// <summary>
		/// The first instance to reach Awake; later instances destroy their own GameObject.
		/// </summary>
		public static SoundManager5 Instance;

        public void Awake()
        {
			// 自身をDestroy
			if (Instance != null && Instance != this)
			{
				// Returning here keeps a duplicate from building channels or registering itself.
				Destroy(this.gameObject);
				return;
			}

			// シーン遷移をしても破壊しない
			DontDestroyOnLoad(this.gameObject);
			
			// インスタンスを設定する
			Instance = this;

            audios = new List<audioDatas>();
            audiox = new List<audioDatas>();

			// Each lookup takes the first group whose path matches the name. test needs at least
			// two matches: the first serves normal previews and the second serves PlayTest when
			// agrp is set. Voice keeps all matches.
			MstMixer = audioMixer.FindMatchingGroups("Master")[0];
			BgmMixer = audioMixer.FindMatchingGroups("Bgm")[0];
			SystemMixer = audioMixer.FindMatchingGroups("System")[0];
			FxMixer = audioMixer.FindMatchingGroups("Fx")[0];
			VoiceMixer = audioMixer.FindMatchingGroups("Voice");
            TestMixer = audioMixer.FindMatchingGroups("test")[0];
            TestChildMixer = audioMixer.FindMatchingGroups("test")[1];

            // bgm reuses bgmAudio when it is set. The other channels and every pool entry add
            // their own AudioSource to this GameObject, so the default counts create up to twelve
            // sources.
            if (bgm == null)
            {
                bgm = new audioDatas(this.gameObject, "bgm", 1f, bgmAudio, BgmMixer, this);
            }

            if (voice == null)
            {
                voice = new audioDatas(this.gameObject, "voice", 1f, null, VoiceMixer[0], this);
            }

            if (atoms == null)
            {
                atoms = new audioDatas(this.gameObject, "atoms", 1f, null, FxMixer, this);
            }

            if (test == null)
            {
                test = new audioDatas(this.gameObject, "test", 1f, null, TestMixer, this);
            }

            // Pool entries get names such as audios0 here, but PlaySystem and PlaySound replace
            // the name with the caller's label when they use an entry.
            audios.Clear();
            for (int i = 0; i < SystemCountMax; i++)
            {
                audios.Add(new audioDatas(this.gameObject, "audios" + i.ToString(), 1f, null,SystemMixer, this));
            }

            audiox.Clear();
            for (int i = 0; i < FxCountMax; i++)
            {
				audiox.Add(new audioDatas(this.gameObject, "audiox" + i.ToString(), 1f, null, FxMixer, this));
            }
        }

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }
		
		//-----
		// マスターがミュートか
		//-----
		public bool isMasterMute()
		{
			float mstVol = 0;
			float mstFx = 0;
			
			// Treats the master and effect levels as muted when their sum is below -50: for
			// example, -20 plus -40 gives -60 and returns true.
			MstMixer.audioMixer.GetFloat("MasterVolume", out mstVol);
			MstMixer.audioMixer.GetFloat("FxVolume", out mstFx);

			if (mstFx + mstVol < -50) return true;
			
			return false;
		}

        //-----
        // マスターがミュートか
        //-----
        public bool isMovieMute()
        {
            float mstVol = 0;
            float mstBgm = 0;

            // Same test as isMasterMute, with the music level in place of the effect level.
            MstMixer.audioMixer.GetFloat("MasterVolume", out mstVol);
            MstMixer.audioMixer.GetFloat("BgmVolume", out mstBgm);

            if (mstBgm + mstVol < -50) return true;

            return false;
        }

        //-----
        // テスト再生
        //-----
        public void PlayTest(AudioClip fn, bool agrp)
        {
            // agrp selects the second test group instead of the first. The clip plays once with no
            // delay.
            if (agrp)
            {
                test.Source.outputAudioMixerGroup = TestChildMixer;
            }
            else
            {
                test.Source.outputAudioMixerGroup = TestMixer;
            }

            test.Play(fn, 0, false, false, binaryLoad.LoadType.Auto);
        }
        
        //-------------------
        // テスト停止
        //-------------------
        public void StopTest()
        {
            test.Stop();
        }
		
		//-----
		// bgmを除くすべてを停止
		//-----
		public void StopAllwoBgm()
		{
            // Stops voice, atoms and both pools, but leaves bgm and test running.
            StopSoundAll();
		}

		//-----
		// すべて停止
		//-----
		public void StopAll()
		{
			// Stops music along with everything StopSoundAll stops; the test channel is not
			// included.
			bgm.Stop();
            voice.Stop();
            atoms.Stop();

            foreach (audioDatas ss in audios)
            {
                ss.Stop();
            }

            foreach (audioDatas ss in audiox)
            {
                ss.Stop();
            }
        }

        //-----
        // すべて停止
        //-----
        public void StopSoundAll()
        {
            voice.Stop();
            atoms.Stop();

            foreach (audioDatas ss in audios)
            {
                ss.Stop();
            }

            foreach (audioDatas ss in audiox)
            {
                ss.Stop();
            }
        }

        //-------------------
        // bgm即停止
        //-------------------
        public void StopBgmFadeCut()
        {
            // Starts a one-second fade-out only while music plays and no tween already drives the
            // source. Otherwise it does nothing, so a fade in progress is never restarted.
            if (bgm.Source.isPlaying && DOTween.IsTweening(bgm.Source) == false)
            {
                SetFadeOutPlayBgm(1.0f);
            }
        }

        //-------------------
        // bgm停止mp3再生
        //-------------------
        // fn//
        public void StopPlayBgm(string fn)
        {
            // Does nothing when fn is already the assigned music.
            if (bgm.file != fn)
            {
                m_playDeley = fn;

                // With music playing and no fade running, it fades out over half a second and
                // starts fn when the fade completes. Otherwise it kills any running fade without
                // its completion callback and switches at once. A second call during a fade
                // therefore replaces the pending track and skips the rest of the fade.
                if (bgm.Source.isPlaying && DOTween.IsTweening(bgm.Source) == false)
                {
                    bgm.Source.DOFade(0, 0.5f).SetEase(Ease.InCubic).OnComplete(StopPlayDelayBgm);
                }
                else
                {
                    bgm.Source.DOKill();
                    StopPlayDelayBgm();
                }
            }
        }
        //-------------------
        // StopPlayBgm用
        //-------------------
        void StopPlayDelayBgm()
        {
            // Stop resets the volume to 1 after a fade-out, so the new track starts looping at
            // full volume. The pending name is cleared whether or not a track was waiting.
            bgm.Stop();

            if (m_playDeley != string.Empty)
            {
                bgm.Play(m_playDeley, 0, true, false, bgmmodes);
            }

            m_playDeley = string.Empty;
        }

        /// <summary>
        /// Switches music at once without fading and cancels any fade in progress.
        /// </summary>
        public void StopPlayBgmSkip(string fn)
        {
            if (bgm.file != fn)
            {
                bgm.Source.DOKill();
                m_playDeley = fn;
                StopPlayDelayBgm();
            }
        }

        public void SetFadeOutPlayBgm(float n)
        {
			// bgm.Stop runs when the fade completes, emptying file and restoring volume 1.
			// m_playDeley is not read here, so no next track starts.
			bgm.Source.DOFade(0, n).SetEase(Ease.InCubic).OnComplete(bgm.Stop);
        }

        //-------------------
        // bgm再生mp3（強制再生）
        //-------------------
        // fn//
        public void PlayBgm(string fn)
        {
            // Killing tweens first keeps a running fade from calling bgm.Stop on the new track
            // when it completes, since DOKill does not fire completion callbacks by default.
            bgm.Source.DOKill();
            bgm.Play(fn, 0, true, false, bgmmodes);
        }
		
		//-------------------
        // bgm再生mp3（強制再生）
        //-------------------
        // fn//
        public void PlayBgm(string fn, float tm)
        {
            bgm.Source.DOKill();
            // tm is the start position as a fraction of the clip length, as in audioDatas.Play.
            bgm.Play(fn, 0, true, false, bgmmodes, tm);
        }
		
		public void PlayPauseBgm(float tm)
        {
            bgm.PlayPause(tm);
        }

        //-------------------
        // bgm再生mp3
        //-------------------
        // fn//
        public void PlayBgm(AudioClip fn)
        {
            bgm.Source.DOKill();
            bgm.Play(fn, 0, true, false, bgmmodes);
        }

        //-------------------
        // bgm停止
        //-------------------
        public void StopBgm()
        {
            // Clearing the pending name first means a fade-out that StopPlayBgm already started
            // still ends in StopPlayDelayBgm, which then only stops.
            m_playDeley = string.Empty;
            bgm.Stop();
            bgm.DestroyClip();
        }
		
		//-------------------
        // bgm一時停止
        //-------------------
		public void PauseBgm()
        {
            bgm.Pause();
        }

        //-------------------
        // voiceにmp3再生
        //-------------------
        public void PlayVoice(string fn, bool lp, bool ck, binaryLoad.LoadType md)
        {
            // An empty fn is ignored. With ck true the same voice file is not restarted; with ck
            // false it always restarts.
            if (fn != string.Empty)
            {
                if (voice.file != fn || ck == false)
                {
					// The mixer group comes from the directory part of fn. A five-character
					// directory maps to VoiceMixer[0]; a longer one is read as a number after its
					// first five characters, so a directory abcde3 selects VoiceMixer[3].
					string drn = Path.GetDirectoryName(fn);

					if (drn.Length == 5)
					{
						voice.Source.outputAudioMixerGroup = VoiceMixer[0];
					}
					else
					{
						int no = int.Parse(drn.Substring(5));
						voice.Source.outputAudioMixerGroup = VoiceMixer[no];
					}
					
					// lp is passed as both loop and next, so looping voices are marked next and
					// StopVoiceCheck leaves them playing.
					voice.Play(fn, 0, lp, lp, md);
                }
            }
        }

        public void PlayVoice(string fn, bool lp, bool ck)
        {
            PlayVoice(fn, lp, ck, modes);
        }

        //-------------------
        // voice停止
        //-------------------
        public void StopVoice()
        {
            if (voice != null)
            {
                voice.Stop();
                voice.DestroyClip();
            }
        }

        public void StopVoiceCheck(bool b)
        {
            // Stops only when b is true and the voice is not marked next, that is, when it is not
            // a looping voice started by PlayVoice.
            if (voice.next == false && b)
            {
                voice.Stop();
                voice.DestroyClip();
            }
        }

        /// <summary>
        /// ボイスを退避させておく
        /// </summary>
        public void StorVoice()
        {
            voice.PlayStor();
        }

        /// <summary>
        /// ボイスを復帰させる
        /// </summary>
        public void RestorVoice()
        {
            voice.PlayRestor();
        }

        //-------------------
        // voiceの再生時間を返す
        //-------------------
        public float GetVoiceTime()
        {
            // Position in seconds within the current voice clip.
            return voice.Source.time;
        }

        public bool IsVoicePlay()
        {
            // True only for a non-looping voice that is sounding; a looping voice reports false.
            return voice.Source.isPlaying && voice.Source.loop == false;
        }

        //-------------------
        // atomsにwave再生
        //-------------------
        public void PlayAtoms(string fn)
        {
            // Atoms sounds always loop and are marked next, and the same file is not restarted.
            if (atoms.file != fn)
            {
                atoms.Play(fn, 0, true, true, modes);
            }
        }

        //-------------------
        // atoms停止
        //-------------------
        public void StopAtoms()
        {
            atoms.Stop();
        }

        //-------------------
        // SE再生
        //-------------------
        // n//
        // fn//
        public void PlaySound(string n, string fn, float dl)
        {
            PlaySound(n, fn, dl, modes);
        }

        public void PlaySound(string n, string fn, float dl, binaryLoad.LoadType md)
        {
            // Picks the first idle effect channel; when all are busy, the first channel is cut off
            // and reused. For example, with five channels where 0 to 2 are playing and 3 is idle,
            // channel 3 is used.
            audioDatas assign = null;

            // 全部つかわれてたら配列の先頭を使用する
            for (int i = 0; i < FxCountMax; i++)
            {
                if (audiox[i].Source.isPlaying == false)
                {
                    assign = audiox[i];
                    break;
                }
            }

            if (assign == null) assign = audiox[0];

            // The label is set before Play and survives Stop, so StopSound(n) can find the channel
            // later. It also feeds PlayLoader's bgm check.
            assign.name = n;
            assign.Play(fn, dl, false, false, md);
        }

        //-------------------
        // SE停止
        //-------------------
        public void StopSound()
        {
            for (int i = 0; i < FxCountMax; i++)
            {
                this.audiox[i].Stop();
            }
        }

        //-------------------
        // SE停止
        //-------------------
        public void StopSound(string n)
        {
            // Stops every effect channel carrying label n, whether or not it is still sounding,
            // since labels stay after playback ends.
            for (int i = 0; i < FxCountMax; i++)
            {
                if (audiox[i].name == n)
                {
                    audiox[i].Stop();
                }
            }
        }

        //-------------------
        // SE再生file from memory
        //-------------------
        public void PlaySystem(string n, string fn, float dl, binaryLoad.LoadType md)
        {
            // Same slot choice as PlaySound, applied to the system pool.
            audioDatas assign = null;

            // 全部つかわれてたら配列の先頭を使用する
            for (int i = 0; i < SystemCountMax; i++)
            {
                if (audios[i].Source.isPlaying == false)
                {
                    assign = audios[i];
                    break;
                }
            }

            if (assign == null) assign = audios[0];

            assign.name = n;
            assign.Play(fn, dl, false, false, md);
        }

        //-------------------
        // SE再生
        //-------------------
        // n//
        // cp//
        public void PlaySystem(string n, AudioClip cp, float dl, binaryLoad.LoadType md)
        {
            // Clip version: same slot choice, but the clip plays directly without PlayLoader.
            audioDatas assign = null;

            // 全部つかわれてたら配列の先頭を使用する
            for (int i = 0; i < SystemCountMax; i++)
            {
                if (audios[i].Source.isPlaying == false)
                {
                    assign = audios[i];
                    break;
                }
            }

            if (assign == null) assign = audios[0];

            assign.name = n;
            assign.Play(cp, dl, false, false, md);
        }

        public void PlaySystem(string n, string fn, float dl)
        {
            PlaySystem(n, fn, dl, modes);
        }

        public void PlaySystem(string n, AudioClip cp, float dl)
        {
            PlaySystem(n, cp, dl, modes);
        }

        /// <summary>
        /// Shortcuts that label the sound sys, play it at once and use the default load type.
        /// </summary>
        public void PlaySystem(string fn)
        {
            PlaySystem("sys", fn, 0, modes);
        }

        public void PlaySystem(AudioClip cp)
        {
            PlaySystem("sys", cp, 0, modes);
        }

        //-------------------
        // SE停止
        //-------------------
        public void StopSystem()
        {
            for (int i = 0; i < SystemCountMax; i++)
            {
                this.audios[i].Stop();
            }
        }

        //-------------------
        // SE停止
        //-------------------
        public void StopSystem(string n)
        {
            // Stops every system channel labelled n.
            for (int i = 0; i < SystemCountMax; i++)
            {
                if (audios[i].name == n)
                {
                    audios[i].Stop();
                }
            }
        }

        // 徐々に再生停止
        public void StopFadeSound(int n)
        {
            // n is a pool index, not a label. Only a sounding channel fades, and its file is
            // emptied at once rather than when the fade ends.
            if (audios[n].Source.isPlaying == true)
            {
                audios[n].file = string.Empty;
                StartCoroutine(_StopFade(n));
            }
        }
        IEnumerator _StopFade(int n)
        {
            // Scales the starting volume from full to zero over fadeTime, one step per frame: with
            // volume 0.8 and fadeTime 1, half a second in gives 0.4.
            float vol = audios[n].Source.volume;

            float time = 0;
            while (time <= fadeTime)
            {
                audios[n].Source.volume = vol * Mathf.Lerp(1, 0, time / fadeTime);
                time += Time.deltaTime;
                yield return 0;
            }

            // Stops the source directly rather than through audioDatas.Stop, so name and next
            // stay. The original volume is restored so the channel's next sound is not silent.
            audios[n].Source.Stop();
            audios[n].Source.volume = vol;
        }
    }
}
