/*
 * Checks a file's embedded signature through WinVerifyTrust by building the native structures by
 * hand: the path and a file-info block are copied to unmanaged memory, the trust data points at
 * the block, and both allocations are freed after the call, whether it returns or throws.
 */
namespace DeepL.Utilities.Native
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Windows only: WinVerifyTrust from wintrust.dll.
    /// </summary>
    public class NativeMethods : INativeMethods
    {
        /// <summary>
        /// Action id passed to WinVerifyTrust, selecting the policy the constant's name refers to.
        /// </summary>
        static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
        /// <summary>
        /// No dialog is shown to the user during the check.
        /// </summary>
        const int UiNone = 2;
        /// <summary>
        /// Tells WinVerifyTrust that FileInfo points at a file-info block.
        /// </summary>
        const int ChoiceFile = 1;

        /// <summary>
        /// Sequential layout keeps the fields in declaration order when marshalled, as the native
        /// structure expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct WinTrustFileInfo
        {
            public int StructSize;
            public IntPtr FilePath;
            public IntPtr File;
            public IntPtr KnownSubject;
        }

        /// <summary>
        /// Also sequential; StructSize is filled with its marshalled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct WinTrustData
        {
            public int StructSize;
            public IntPtr PolicyCallbackData;
            public IntPtr SipClientData;
            public int UiChoice;
            public int RevocationChecks;
            public int UnionChoice;
            public IntPtr FileInfo;
            public int StateAction;
            public IntPtr StateData;
            public IntPtr UrlReference;
            public int ProviderFlags;
            public int UiContext;
            public IntPtr SignatureSettings;
        }

        [DllImport("wintrust.dll")]
        static extern int WinVerifyTrust(IntPtr window, ref Guid action, ref WinTrustData data);

        public bool VerifyEmbeddedSignature(string path)
        {
            // Copied as a UTF-16 string, since the file-info block holds a pointer to wide
            // characters.
            var filePath = Marshal.StringToHGlobalUni(path);
            var fileInfo = Marshal.AllocHGlobal(Marshal.SizeOf<WinTrustFileInfo>());
            try
            {
                // false because the block was just allocated and holds no earlier structure to
                // release.
                Marshal.StructureToPtr(new WinTrustFileInfo { StructSize = Marshal.SizeOf<WinTrustFileInfo>(), FilePath = filePath }, fileInfo, false);
                var data = new WinTrustData
                {
                    StructSize = Marshal.SizeOf<WinTrustData>(),
                    UiChoice = UiNone,
                    UnionChoice = ChoiceFile,
                    FileInfo = fileInfo
                };
                // Copied to a local because the call takes the GUID by ref and the field is
                // readonly.
                var action = GenericVerifyV2;

                // 0 means the signature is present, valid and trusted.
                return WinVerifyTrust(IntPtr.Zero, ref action, ref data) == 0;
            }
            finally
            {
                // Freed in finally, so an exception from marshalling or the call still releases
                // both blocks.
                Marshal.FreeHGlobal(fileInfo);
                Marshal.FreeHGlobal(filePath);
            }
        }
    }
}
