/*
 * Lays out the delegate fields in fixed sequential order with 1-byte packing, so the struct
 * marshals as a table of function pointers; reordering fields changes which slot each delegate
 * fills.
 */
using System;
using System.Runtime.InteropServices;


namespace JalnoTra
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ECGeneralCallBackInterface
    {
        public onLogInfo pfonLogInfo;
        public onLogOut pfonLogOut;
        public onConnectState pfonConnectState;
        public onSetPersonInfo pfonSetPersonInfo;
        public onGetPersonInfo pfonGetPersonInfo;
        public onGetUserState pfonGetUserState;
        public onPublishPresence pfonPublishPresence;
        public onReceiveFriendsPublishPresence pfonReceiveFriendsPublishPresence;
        public onSoftVersion pfonSoftVersion;
        public onGetOnlineMultiDevice pfonGetOnlineMultiDevice;
        public onReceiveMultiDeviceState pfonReceiveMultiDeviceState;
    };
}
