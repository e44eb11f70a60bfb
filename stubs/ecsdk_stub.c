/*
 * 厂商VoIP SDK（ECSDK.dll）的替身，编译为libECSDK.so供Mono加载。
 * 导出NativeMethods.cs声明的函数，结构体布局与C#声明一致（Pack = 1）。登录和呼叫经TCP发往服务器替身
 * （stubs/ec_server.py），其地址从SetServerEnvType传入的sdk_server_config.xml读取。回调在替身自己的线程上调用。
 * 没有音视频媒体：摄像头是固定的采集能力列表，SetVideoView只记录两个窗口句柄。
 */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

#define ERR_SERVICE_PARAMETER 170003
#define ERR_SERVICE_OPEN_FILE 170013
#define ERR_SDK_UN_INIT 171003
#define ERR_NO_NETWORK 171004
#define ERR_TCP_SENDMESSAGE_CONNECT 171304
#define ERR_TCP_READESSAGE_RECV 171307

enum { State_ConnectSuccess = 0, State_ConnectFailed = 2 };
enum { VECallProceeding = 0, VECallAlerting = 1, VECallFailed = 2, VECallAnswered = 3, VECallReleased = 4 };

#pragma pack(push, 1)
typedef struct { int code; int reason; } ECConnectState;
typedef struct {
    int authType;
    const char *username, *userPassword, *appKey, *appToken, *timestamp, *MD5Token;
} ECLoginInfo;
typedef struct {
    int callType;
    char callid[64];
    char caller[64];
    unsigned char nickname[128];
    char display[20];
} ECVoIPComingInfo;
typedef struct {
    int eCode;
    int callType;
    char callid[64];
    char caller[64];
    char callee[64];
} ECVoIPCallMsg;
typedef struct {
    char caller[64];
    char called[64];
    char callerDisplay[20];
    char calledDisplay[20];
} ECCallBackInfo;
typedef struct { int width; int height; int maxfps; } ECCameraCapability;
typedef struct { int index; int capabilityCount; ECCameraCapability *capability; } ECCameraInfo;

typedef struct {
    void (*onLogInfo)(const char *loginfo);
    void (*onLogOut)(int reason);
    void (*onConnectState)(ECConnectState state);
    void *onSetPersonInfo, *onGetPersonInfo, *onGetUserState, *onPublishPresence;
    void *onReceiveFriendsPublishPresence, *onSoftVersion, *onGetOnlineMultiDevice, *onReceiveMultiDeviceState;
} ECGeneralCallBackInterface;
typedef struct {
    void (*onCallEvents)(int reason, ECVoIPCallMsg *call);
    void (*onMakeCallBack)(unsigned int matchKey, int reason, ECCallBackInfo *info);
    void (*onCallIncoming)(ECVoIPComingInfo *coming);
    void *onDtmfReceived, *onSwitchCallMediaTypeRequest, *onSwitchCallMediaTypeResponse;
    void (*onRemoteVideoRatio)(const char *callid, int width, int height, int type, const char *member);
} ECVoipCallBackInterface;
#pragma pack(pop)

/* 本端知道的通话；记录不释放，MakeCall返回的callid指针一直有效 */
typedef struct call {
    char callid[64];
    char caller[64];
    char callee[64];
    int callType;
    int ended;
    struct call *next;
} call_t;

static ECGeneralCallBackInterface general;
static ECVoipCallBackInterface voip;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_mutex_t send_lock = PTHREAD_MUTEX_INITIALIZER;
static FILE *trace;
static char server_host[64];
static int server_port;
static char account[64], app_key[128], app_token[128];
static int sock = -1, connected, generation;
static unsigned int counter;
static call_t *calls;

static int audio_enabled[3], audio_mode[3], mute, video_bitrates;
static void *remote_view, *local_view;
static ECCameraCapability capabilities[] = { { 640, 480, 30 }, { 1280, 720, 30 }, { 320, 240, 15 } };
static ECCameraInfo camera = { 0, 3, capabilities };
static int selected_capability, selected_fps = 30;

static void trace_line(const char *fmt, ...)
{
    va_list ap;
    if (!trace) return;
    va_start(ap, fmt);
    fprintf(trace, "%ld ", (long)time(NULL));
    vfprintf(trace, fmt, ap);
    fputc('\n', trace);
    fflush(trace);
    va_end(ap);
}

static void copy_str(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", src ? src : "");
}

static int send_line(const char *fmt, ...)
{
    char buf[512];
    va_list ap;
    int n, ok;
    va_start(ap, fmt);
    n = vsnprintf(buf, sizeof buf - 1, fmt, ap);
    va_end(ap);
    buf[n++] = '\n';
    pthread_mutex_lock(&send_lock);
    ok = sock >= 0 && send(sock, buf, n, MSG_NOSIGNAL) == n;
    pthread_mutex_unlock(&send_lock);
    return ok ? 0 : ERR_NO_NETWORK;
}

static call_t *find_call(const char *callid)
{
    call_t *c;
    if (!callid) return NULL;
    pthread_mutex_lock(&lock);
    for (c = calls; c && strcmp(c->callid, callid) != 0; c = c->next)
        ;
    pthread_mutex_unlock(&lock);
    return c;
}

static call_t *add_call(const char *callid, int callType, const char *caller, const char *callee)
{
    call_t *c = calloc(1, sizeof *c);
    copy_str(c->callid, sizeof c->callid, callid);
    copy_str(c->caller, sizeof c->caller, caller);
    copy_str(c->callee, sizeof c->callee, callee);
    c->callType = callType;
    pthread_mutex_lock(&lock);
    c->next = calls;
    calls = c;
    pthread_mutex_unlock(&lock);
    return c;
}

static void connect_state(int code, int reason)
{
    ECConnectState state = { code, reason };
    trace_line("onConnectState code=%d reason=%d", code, reason);
    if (general.onConnectState) general.onConnectState(state);
}

static void call_event(call_t *c, int eCode, int reason)
{
    ECVoIPCallMsg msg;
    memset(&msg, 0, sizeof msg);
    msg.eCode = eCode;
    msg.callType = c->callType;
    copy_str(msg.callid, sizeof msg.callid, c->callid);
    copy_str(msg.caller, sizeof msg.caller, c->caller);
    copy_str(msg.callee, sizeof msg.callee, c->callee);
    if (eCode == VECallReleased || eCode == VECallFailed) c->ended = 1;
    trace_line("onCallEvents event=%d reason=%d callid=%s", eCode, reason, c->callid);
    if (voip.onCallEvents) voip.onCallEvents(reason, &msg);
}

static void incoming(const char *callid, int callType, const char *caller)
{
    ECVoIPComingInfo info;
    call_t *c = add_call(callid, callType, caller, account);
    memset(&info, 0, sizeof info);
    info.callType = callType;
    copy_str(info.callid, sizeof info.callid, callid);
    copy_str(info.caller, sizeof info.caller, caller);
    copy_str((char *)info.nickname, sizeof info.nickname, caller);
    trace_line("onCallIncoming callid=%s caller=%s", callid, caller);
    if (voip.onCallIncoming) voip.onCallIncoming(&info);
    if (!c->ended) send_line("ALERTING\t%s", callid);
}

/* 服务器发来的一行：命令和最多四个以tab分隔的字段 */
static void dispatch(char *line)
{
    char *f[5] = { 0 };
    int n = 0;
    call_t *c;
    char *save = NULL;
    for (char *p = strtok_r(line, "\t", &save); p && n < 5; p = strtok_r(NULL, "\t", &save)) f[n++] = p;
    if (n == 0) return;
    if (strcmp(f[0], "OK") == 0) {
        connected = 1;
        connect_state(State_ConnectSuccess, 0);
        return;
    }
    if (strcmp(f[0], "REFUSED") == 0 && n >= 2) {
        connect_state(State_ConnectFailed, atoi(f[1]));
        return;
    }
    if (strcmp(f[0], "INCOMING") == 0 && n >= 4) {
        incoming(f[1], atoi(f[2]), f[3]);
        return;
    }
    if (n < 2 || !(c = find_call(f[1]))) return;
    if (strcmp(f[0], "PROCEEDING") == 0) {
        call_event(c, VECallProceeding, 0);
    } else if (strcmp(f[0], "ALERTING") == 0) {
        call_event(c, VECallAlerting, 0);
    } else if (strcmp(f[0], "ANSWERED") == 0) {
        call_event(c, VECallAnswered, 0);
        send_line("VIDEO\t%s\t%d\t%d", c->callid, capabilities[selected_capability].width,
                  capabilities[selected_capability].height);
    } else if (strcmp(f[0], "RATIO") == 0 && n >= 5) {
        trace_line("onRemoteVideoRatio callid=%s %sx%s member=%s", f[1], f[2], f[3], f[4]);
        if (voip.onRemoteVideoRatio) voip.onRemoteVideoRatio(f[1], atoi(f[2]), atoi(f[3]), 0, f[4]);
    } else if (strcmp(f[0], "RELEASED") == 0 && n >= 3) {
        call_event(c, VECallReleased, atoi(f[2]));
    } else if (strcmp(f[0], "FAILED") == 0 && n >= 3) {
        call_event(c, VECallFailed, atoi(f[2]));
    }
}

/* 连接服务器、登录，并读取服务器消息直到连接断开 */
static void *network_thread(void *arg)
{
    int gen = (int)(long)arg, fd, len = 0;
    char buf[4096];
    struct sockaddr_in addr;
    memset(&addr, 0, sizeof addr);
    addr.sin_family = AF_INET;
    addr.sin_port = htons(server_port);
    fd = socket(AF_INET, SOCK_STREAM, 0);
    if (inet_pton(AF_INET, server_host, &addr.sin_addr) != 1 || connect(fd, (struct sockaddr *)&addr, sizeof addr) != 0) {
        close(fd);
        trace_line("connect %s:%d failed", server_host, server_port);
        connect_state(State_ConnectFailed, ERR_TCP_SENDMESSAGE_CONNECT);
        return NULL;
    }
    pthread_mutex_lock(&send_lock);
    sock = fd;
    pthread_mutex_unlock(&send_lock);
    send_line("LOGIN\t%s\t%s\t%s", account, app_key, app_token);
    for (;;) {
        char *nl;
        ssize_t got = recv(fd, buf + len, sizeof buf - 1 - len, 0);
        if (got <= 0) break;
        len += got;
        buf[len] = 0;
        while ((nl = strchr(buf, '\n'))) {
            *nl = 0;
            trace_line("recv %s", buf);
            dispatch(buf);
            len -= nl + 1 - buf;
            memmove(buf, nl + 1, len + 1);
        }
    }
    close(fd);
    if (gen == generation) {
        int was_connected = connected;
        pthread_mutex_lock(&send_lock);
        sock = -1;
        pthread_mutex_unlock(&send_lock);
        connected = 0;
        if (was_connected) connect_state(State_ConnectFailed, ERR_TCP_READESSAGE_RECV);
    }
    return NULL;
}

int SetGeneralCallBackFuction(ECGeneralCallBackInterface *callback)
{
    if (!callback) return ERR_SERVICE_PARAMETER;
    general = *callback;
    return 0;
}

int SetVoIPCallBackFuction(ECVoipCallBackInterface *callback)
{
    if (!callback) return ERR_SERVICE_PARAMETER;
    voip = *callback;
    return 0;
}

int ECSDK_Initialize(void)
{
    return 0;
}

/* 从配置文件读取服务器的<host>和<port> */
int SetServerEnvType(int envType, const char *serverFile)
{
    char text[4096], *host, *port;
    size_t n;
    FILE *f = serverFile ? fopen(serverFile, "r") : NULL;
    if (!f) return ERR_SERVICE_OPEN_FILE;
    n = fread(text, 1, sizeof text - 1, f);
    fclose(f);
    text[n] = 0;
    host = strstr(text, "<host>");
    port = strstr(text, "<port>");
    if (!host || !port || sscanf(host + 6, "%63[^<]", server_host) != 1) return ERR_SERVICE_OPEN_FILE;
    server_port = atoi(port + 6);
    return 0;
}

int SetTraceFlag(int level, const char *logFileName)
{
    if (trace) fclose(trace);
    trace = logFileName ? fopen(logFileName, "a") : NULL;
    trace_line("trace level=%d", level);
    return trace ? 0 : ERR_SERVICE_OPEN_FILE;
}

int Login(ECLoginInfo *info)
{
    pthread_t thread;
    if (!info) return ERR_SERVICE_PARAMETER;
    if (!server_port) return ERR_SDK_UN_INIT;
    copy_str(account, sizeof account, info->username);
    copy_str(app_key, sizeof app_key, info->appKey);
    copy_str(app_token, sizeof app_token, info->appToken);
    pthread_mutex_lock(&send_lock);
    if (sock >= 0) shutdown(sock, SHUT_RDWR);
    pthread_mutex_unlock(&send_lock);
    connected = 0;
    trace_line("Login account=%s server=%s:%d", account, server_host, server_port);
    pthread_create(&thread, NULL, network_thread, (void *)(long)++generation);
    pthread_detach(thread);
    return 0;
}

int MakeCall(const char **outCallid, int callType, const char *called)
{
    char callid[64];
    call_t *c;
    *outCallid = NULL;
    if (!connected) return ERR_SDK_UN_INIT;
    if (!called || !*called) return ERR_SERVICE_PARAMETER;
    pthread_mutex_lock(&lock);
    snprintf(callid, sizeof callid, "%lx%x%04x", (long)time(NULL), (unsigned)getpid(), ++counter);
    pthread_mutex_unlock(&lock);
    c = add_call(callid, callType, account, called);
    trace_line("MakeCall callid=%s called=%s", callid, called);
    *outCallid = c->callid;
    return send_line("CALL\t%s\t%d\t%s", callid, callType, called);
}

int ReleaseCall(const char *callid, int reason)
{
    call_t *c = find_call(callid);
    if (!c || c->ended) return ERR_SERVICE_PARAMETER;
    c->ended = 1;
    trace_line("ReleaseCall callid=%s reason=%d", callid, reason);
    return send_line("RELEASE\t%s\t%d", callid, reason);
}

int AcceptCall(const char *callid)
{
    call_t *c = find_call(callid);
    if (!c || c->ended) return ERR_SERVICE_PARAMETER;
    trace_line("AcceptCall callid=%s", callid);
    return send_line("ACCEPT\t%s", callid);
}

typedef struct { unsigned int matchKey; int reason; ECCallBackInfo info; } callback_t;

static void *callback_thread(void *arg)
{
    callback_t *cb = arg;
    trace_line("onMakeCallBack matchKey=%u reason=%d", cb->matchKey, cb->reason);
    if (voip.onMakeCallBack) voip.onMakeCallBack(cb->matchKey, cb->reason, &cb->info);
    free(cb);
    return NULL;
}

/* 服务器的呼叫即回：立即回复，缺少号码时返回错误 */
int MakeCallBack(unsigned int *matchKey, const char *caller, const char *called, const char *callerDisplay,
                 const char *calledDisplay)
{
    pthread_t thread;
    callback_t *cb = calloc(1, sizeof *cb);
    pthread_mutex_lock(&lock);
    cb->matchKey = *matchKey = ++counter;
    pthread_mutex_unlock(&lock);
    cb->reason = caller && *caller && called && *called ? 0 : ERR_SERVICE_PARAMETER;
    copy_str(cb->info.caller, sizeof cb->info.caller, caller);
    copy_str(cb->info.called, sizeof cb->info.called, called);
    copy_str(cb->info.callerDisplay, sizeof cb->info.callerDisplay, callerDisplay);
    copy_str(cb->info.calledDisplay, sizeof cb->info.calledDisplay, calledDisplay);
    pthread_create(&thread, NULL, callback_thread, cb);
    pthread_detach(thread);
    return 0;
}

int GetAudioConfigEnabled(int type, int *enabled, int *mode)
{
    if (type < 0 || type > 2) return ERR_SERVICE_PARAMETER;
    *enabled = audio_enabled[type];
    *mode = audio_mode[type];
    return 0;
}

int SetAudioConfigEnabled(int type, int enabled, int mode)
{
    if (type < 0 || type > 2) return ERR_SERVICE_PARAMETER;
    audio_enabled[type] = enabled != 0;
    audio_mode[type] = mode;
    return 0;
}

int SetMute(int on)
{
    mute = on != 0;
    return 0;
}

int GetMuteStatus(void)
{
    return mute;
}

int GetCameraInfo(ECCameraInfo **cameraInfo)
{
    *cameraInfo = &camera;
    return 1;
}

int SelectCamera(int cameraIndex, int capabilityIndex, int fps, int rotate, int force)
{
    if (cameraIndex != camera.index || capabilityIndex < 0 || capabilityIndex >= camera.capabilityCount)
        return ERR_SERVICE_PARAMETER;
    selected_capability = capabilityIndex;
    selected_fps = fps;
    trace_line("SelectCamera %d %dx%d fps=%d", cameraIndex, capabilities[capabilityIndex].width,
               capabilities[capabilityIndex].height, fps);
    return 0;
}

int SetVideoBitRates(int bitrates)
{
    video_bitrates = bitrates;
    return 0;
}

int SetVideoView(void *remoteView, void *localView)
{
    remote_view = remoteView;
    local_view = localView;
    return 0;
}
