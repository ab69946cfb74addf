// Stand-in for the Blend SDK's PlaySoundAction (Microsoft.Expression.Interactions): plays the sound file at Source,
// at Volume, each time its trigger fires, through WPF's MediaPlayer. A relative Source is taken from where the
// application was started (the browser-hosted application's address, else the application's folder).
using System;
using System.Collections.Generic;
using System.Windows;
using TriggerAction = System.Windows.Interactivity.TriggerAction;
using System.Windows.Interop;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Media
{
    public class PlaySoundAction : TriggerAction
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(Uri), typeof(PlaySoundAction), null);

        public static readonly DependencyProperty VolumeProperty =
            DependencyProperty.Register("Volume", typeof(double), typeof(PlaySoundAction), new PropertyMetadata(0.5));

        // The players that are playing (a player nobody holds may be collected before its sound ends).
        static readonly HashSet<MediaPlayer> Playing = new HashSet<MediaPlayer>();

        public Uri Source
        {
            get { return (Uri)this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }

        public double Volume
        {
            get { return (double)this.GetValue(VolumeProperty); }
            set { this.SetValue(VolumeProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            if (this.Source == null)
                return;
            Uri source = this.Source.IsAbsoluteUri ? this.Source
                : new Uri(BrowserInteropHelper.Source ?? new Uri(AppDomain.CurrentDomain.BaseDirectory), this.Source);
            var player = new MediaPlayer { Volume = this.Volume };
            EventHandler done = (s, e) => { Playing.Remove(player); player.Close(); };
            player.MediaEnded += done;
            player.MediaFailed += (s, e) => done(s, e);
            Playing.Add(player);
            player.Open(source);
            player.Play();
        }
    }
}
