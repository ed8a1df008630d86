/*
 * Loads every AudioClip under the Resources folders sfx and sfx_vo in Awake. Sound effects are
 * indexed by clip name, voice lines by the part of the name before the first dot, and a template
 * AudioSource is cloned into a pool. Play, Random and vo look up a clip and hand it to the first
 * idle pool source, so a sound is dropped when every pooled source is busy. loop and loop_delayed
 * instead drive one dedicated source, while set_volume and set_lowpass write parameters on a
 * shared mixer. Other scripts reach it through the static instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; if more than one AudioManager wakes, callers reach whichever one was
    /// assigned last.
    /// </summary>
    public static AudioManager instance;

    public AudioMixer audio_mixer;

    public AudioSource ambient;
    public AudioSource birds;
    public AudioSource weather;
    /// <summary>
    /// Template cloned buffer_size times in Awake; the pool methods only play the clones, never the
    /// template itself.
    /// </summary>
    public AudioSource buffer;
    public AudioSource loop_buffer;
    /// <summary>
    /// Number of pool sources to create; every pool loop scans indexes 0 to buffer_size - 1 of
    /// sound_buffers, so this must match the list built in Awake.
    /// </summary>
    public int buffer_size;


    [HideInInspector]
    public List<AudioSource> sound_buffers;
    public Dictionary<string, AudioClip> sound_dictionary;
    public Dictionary<string, List<AudioClip>> vo_dictionary;
 
 
   

    void Awake()
	{
        instance = this;
        this.sound_buffers = new List<AudioSource>();
        this.sound_dictionary = new Dictionary<string, AudioClip>();

        var audio_clips = Resources.LoadAll("sfx", typeof(AudioClip));
        int count = audio_clips.Length;
        AudioClip clip;
        for (int i = 0; i < count; ++i)
        {
            clip = (AudioClip) audio_clips[i];
            // Dictionary.Add throws on a second clip with the same name, which would stop the rest
            // of Awake.
            this.sound_dictionary.Add(clip.name, clip);
        }


        this.vo_dictionary = new Dictionary<string, List<AudioClip>>();

        audio_clips = Resources.LoadAll("sfx_vo", typeof(AudioClip));
        count = audio_clips.Length;
        string[] line = null;
        for (int i = 0; i < count; ++i)
        {
            clip = (AudioClip)audio_clips[i];
            // Voice clips are grouped by the text before the first dot, so clips named
            // male_greet.1 and male_greet.2 both land under male_greet and vo picks between them.
            line = clip.name.Split('.');
            if (this.vo_dictionary.ContainsKey(line[0]))
            {
                this.vo_dictionary[line[0]].Add(clip);
            }
            else
            {
                // Each list is created together with its first clip, so no list in vo_dictionary
                // is ever empty and the random pick in vo always has a clip to choose.
                this.vo_dictionary.Add(line[0], new List<AudioClip>());
                this.vo_dictionary[line[0]].Add(clip);
            }
        }


        AudioSource source;
        for (int i = 0; i < this.buffer_size; ++i)
        {   
            // Each clone is parented under this object, so destroying the manager destroys the
            // pool with it.
            source = GameObject.Instantiate(this.buffer.gameObject).GetComponent<AudioSource>();
            source.transform.SetParent(this.transform);
            this.sound_buffers.Add(source);
        }
    }

    public void Start()
    {
        this.ambient.Play();
        this.birds.Play();
        this.weather.Play();
    }

    public void Play(string str, float pitch = 1.0f)
    {
        AudioClip clip = null;
        // TryGetValue leaves clip null for an unknown name, which routes to the log branch below.
        this.sound_dictionary.TryGetValue(str, out clip);

        if (clip == null)
        {
            Debug.Log("AudioManager Error: audioclip " + str + "DNE.");
        }
        else
        {
            // The first idle source wins; if all are busy the clip is not played and nothing is
            // logged.
            for (int i = 0; i < this.buffer_size; ++i)
            {
                if (!sound_buffers[i].isPlaying)
                {
                    sound_buffers[i].pitch = pitch;
                    // PlayOneShot plays the clip without replacing the clip assigned to the
                    // source.
                    sound_buffers[i].PlayOneShot(clip);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike the string overload this sets no pitch, so the chosen source plays at whatever pitch
    /// an earlier call left on it.
    /// </summary>
    public void Play(AudioClip clip)
    {
        if (clip != null)
        {
            for (int i = 0; i < this.buffer_size; ++i)
            {
                if (!sound_buffers[i].isPlaying)
                {
                    sound_buffers[i].PlayOneShot(clip);
                    break;
                }
            }
        }
    }

    public void Random(string str)
    {
        AudioClip clip = null;
        this.sound_dictionary.TryGetValue(str, out clip);

        if (clip == null)
        {
            Debug.Log("AudioManager Error: audioclip " + str + "DNE.");
        }
        else
        {
            for (int i = 0; i < this.buffer_size; ++i)
            {
                if (!sound_buffers[i].isPlaying)
                {
                    // Range(float, float) includes both ends, so each play lands anywhere from 0.8
                    // to 1.2 times normal pitch.
                    sound_buffers[i].pitch = UnityEngine.Random.Range(0.8f,1.2f);
                    sound_buffers[i].PlayOneShot(clip);
                    break;
                }
            }
        }
    }

    public void vo(string str)
    {
        // Voice lines are skipped entirely when the game's vo_lines setting is off.
        if (GameManager.instance.vo_lines == false)
        {
            return;
        }

        string key = string.Empty;

        // gender_index 0 picks the male_ prefix and any other value picks female_; for str greet
        // the lookup key becomes male_greet or female_greet.
        if (GameManager.instance.gender_index == 0)
        {
            key = "male_";
        }
        else
        {
            key = "female_";
        }

        key += str;
  

        if (this.vo_dictionary.ContainsKey(key))
        {
            var entries = this.vo_dictionary[key];
            // The integer Range excludes its upper bound, so the index runs from 0 to Count - 1.
            AudioClip clip = entries[UnityEngine.Random.Range(0, entries.Count)];
            for (int i = 0; i < this.buffer_size; ++i)
            {
                if (!sound_buffers[i].isPlaying)
                {
                    // Pitch is reset to 1 because pool sources keep whatever pitch Play or Random
                    // last set on them.
                    sound_buffers[i].pitch = 1.0f;
                    sound_buffers[i].PlayOneShot(clip);
                    break;
                }
            }
        }      
    }

    public void loop(string str)
    {
        AudioClip clip = null;
        this.sound_dictionary.TryGetValue(str, out clip);

        if (clip == null)
        {
            Debug.Log("AudioManager Error: audioclip " + str + "DNE.");
        }
        else
        {
            // Assigning a new clip replaces whatever the loop source was playing; it repeats only
            // if that source has looping enabled.
            this.loop_buffer.clip = clip;
            this.loop_buffer.Play();
        }
    }

    public void loop_delayed(string str, float delay)
    {
        AudioClip clip = null;
        this.sound_dictionary.TryGetValue(str, out clip);

        if (clip == null)
        {
            Debug.Log("AudioManager Error: audioclip " + str + "DNE.");
        }
        else
        {
            // The clip is swapped at once but playback waits for the coroutine, so a loop or
            // loop_delayed call made during the wait changes which clip that coroutine later
            // starts.
            this.loop_buffer.clip = clip;
            StartCoroutine(loop_delayed_routine(delay));
        }
    }
    /// <summary>
    /// WaitForSeconds waits in scaled game time, so a lowered time scale also delays the start.
    /// </summary>
    public IEnumerator loop_delayed_routine(float time)
    {
        yield return new WaitForSeconds(time);
        this.loop_buffer.Play();
    }

    public void set_volume(string id, float value)
    {
        // Maps a 0 to 1 value onto decibels: 1 gives 0 dB, 0.5 gives -40 dB and 0 gives -80 dB,
        // the mixer's silence floor; id must name an exposed mixer parameter.
        audio_mixer.SetFloat(id, (1.0f - value) * -80.0f);
    }

    public void set_lowpass(float value)
    {
        // The value reaches the mixer unchanged, so callers pass it in the exposed parameter's own
        // units.
        audio_mixer.SetFloat("low_pass", value);
    }
}
