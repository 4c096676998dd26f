/*
 * Describes one pending navigation, either to an object or to a Uri, with optional extra data; a
 * view model creates it and the navigation adapter runs it against a NavigationService, keeping
 * the returned flag in Result.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows.Navigation;
    using Jalrelio.Diagnostics.Contracts;

    public sealed class NavigationMetadata
    {
        /// <summary>
        /// Each constructor requires its target to be non-null, so exactly one of Content and
        /// Source is set.
        /// </summary>
        internal NavigationMetadata(Uri source, Object extraData = null)
        {
            Contract.Requires(() => source).NotNull();
            Source = source;
            ExtraData = extraData;
        }

        internal NavigationMetadata(Object content, Object extraData = null)
        {
            Contract.Requires(() => content).NotNull();
            Content = content;
            ExtraData = extraData;
        }

        public Object Content { get; private set; }

        public Object ExtraData { get; private set; }

        public Uri Source { get; private set; }

        internal Boolean Result { get; private set; }

        internal void Execute(NavigationService navigationService)
        {
            Contract.Requires(() => navigationService).NotNull();
            // Result holds the flag NavigationService.Navigate returned and stays false until
            // Execute runs.
            if (Content != null)
                Result = navigationService.Navigate(Content, ExtraData);
            else if (Source != null)
                Result = navigationService.Navigate(Source, ExtraData);
            else
                throw new InvalidOperationException();
        }

        public override String ToString()
        {
            if (Source != null)
                return String.Format("Source: {0}, ExtraData: {1}", Source, ExtraData);
            else
                return String.Format("Content {0}, ExtraData: {1}", Content, ExtraData);
        }
    }
}
