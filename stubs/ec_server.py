#!/usr/bin/env python3
"""厂商云通讯服务器的替身，SDK替身（stubs/ecsdk_stub.c）与之通信。

负责账号登录、记录在线账号并在账号之间传递呼叫，每条消息一行，字段以tab分隔：
  client: LOGIN account appKey appToken | CALL callid callType called | ALERTING callid | ACCEPT callid
          VIDEO callid width height | RELEASE callid reason
  server: OK | REFUSED reason | INCOMING callid callType caller | PROCEEDING callid | ALERTING callid
          ANSWERED callid | RATIO callid width height peer | RELEASED callid reason | FAILED callid reason
用法: python3 ec_server.py [端口]   （监听127.0.0.1，默认端口18085）
"""
import socketserver
import sys
import threading

ERR_SERVICE_PARAMETER = 170003
REASON_NOT_ONLINE = 175404
NOT_ONLINE_DELAY = 0.3  # 秒

lock = threading.Lock()
online = {}  # 账号 -> 连接
calls = {}  # callid -> {"caller", "callee", "answered"}


class Handler(socketserver.StreamRequestHandler):
    def setup(self):
        super().setup()
        self.account = None
        self.send_lock = threading.Lock()

    def send(self, *fields):
        line = "\t".join(str(f) for f in fields) + "\n"
        with self.send_lock:
            try:
                self.wfile.write(line.encode("utf-8"))
                self.wfile.flush()
            except OSError:
                pass

    def handle(self):
        for raw in self.rfile:
            fields = raw.decode("utf-8").rstrip("\r\n").split("\t")
            command = getattr(self, "on_" + fields[0].lower(), None)
            if command is None or (command != self.on_login and self.account is None):
                continue
            with lock:
                if command(*fields[1:]) is False:
                    return

    def finish(self):
        # 连接断开时，以原因值0结束它的通话
        with lock:
            for callid, call in list(calls.items()):
                if self.account in (call["caller"], call["callee"]) and online.get(self.account) is self:
                    self.end_call(callid, 0)
            if self.account and online.get(self.account) is self:
                del online[self.account]
        super().finish()

    def on_login(self, account="", app_key="", app_token=""):
        if not account or not app_key or not app_token:
            self.send("REFUSED", ERR_SERVICE_PARAMETER)
            return False
        self.account = account
        online[account] = self
        self.send("OK")

    def on_call(self, callid, call_type, called):
        callee = online.get(called)
        if callee is None:
            # 与真实服务器一样，对方不在线的答复在一次网络往返之后才到，不会早于主叫的MakeCall返回
            threading.Timer(NOT_ONLINE_DELAY, self.send, ("RELEASED", callid, REASON_NOT_ONLINE)).start()
            return
        calls[callid] = {"caller": self.account, "callee": called, "answered": False}
        self.send("PROCEEDING", callid)
        callee.send("INCOMING", callid, call_type, self.account)

    def peer(self, callid):
        call = calls.get(callid)
        if call is None or self.account not in (call["caller"], call["callee"]):
            return None, None
        other = call["callee"] if self.account == call["caller"] else call["caller"]
        return call, online.get(other)

    def on_alerting(self, callid):
        call, other = self.peer(callid)
        if other is not None:
            other.send("ALERTING", callid)

    def on_accept(self, callid):
        call, other = self.peer(callid)
        if call is not None and self.account == call["callee"]:
            call["answered"] = True
            self.send("ANSWERED", callid)
            if other is not None:
                other.send("ANSWERED", callid)

    def on_video(self, callid, width, height):
        call, other = self.peer(callid)
        if other is not None:
            other.send("RATIO", callid, width, height, self.account)

    def on_release(self, callid, reason):
        if self.peer(callid)[0] is not None:
            self.end_call(callid, int(reason))

    def end_call(self, callid, reason):
        call, other = self.peer(callid)
        del calls[callid]
        self.send("RELEASED", callid, 0)
        if other is not None:
            if call["answered"] or reason == 0:
                other.send("RELEASED", callid, reason)
            else:
                other.send("FAILED", callid, reason)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18085
    with Server(("127.0.0.1", port), Handler) as server:
        print("ec_server listening on 127.0.0.1:%d" % port, flush=True)
        server.serve_forever()
