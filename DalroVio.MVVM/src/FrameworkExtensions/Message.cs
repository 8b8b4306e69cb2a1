namespace DalroVio.MVVM.FrameworkExtensions {
    /// <summary>
    /// Settings of the Message.Attach attached property, set once by the bootstrapper.
    /// </summary>
    public static class Message {
        public static class Attach {
            /// <summary>
            /// True when Message.Attach texts may give action parameters in XAML markup syntax
            /// ({Binding ...}) besides the short syntax ($source, $eventArgs, element names).
            /// </summary>
            public static bool XamlSyntaxAllowed { get; private set; }

            /// <summary>
            /// Allows or forbids the XAML markup syntax in Message.Attach texts.
            /// </summary>
            public static void AllowXamlSyntax(bool allow) {
                XamlSyntaxAllowed = allow;
            }
        }
    }
}
