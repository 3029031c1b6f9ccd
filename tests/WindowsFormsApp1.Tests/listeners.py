# Test helper: a TLS listener, a plain one and one that never answers, in one process. Prints
# their ports, then serves until its standard input closes.
import socket
import ssl
import sys
import threading

context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(sys.argv[1], sys.argv[2])
tls = socket.create_server(("127.0.0.1", 0))
plain = socket.create_server(("127.0.0.1", 0))
silent = socket.create_server(("127.0.0.1", 0))


def serve(listener, wrap):
    while True:
        connection = listener.accept()[0]
        try:
            wrap(connection).close()
        except OSError:
            pass


threading.Thread(target=serve, args=(tls, lambda c: context.wrap_socket(c, server_side=True)), daemon=True).start()
threading.Thread(target=serve, args=(plain, lambda c: c), daemon=True).start()
print(tls.getsockname()[1], plain.getsockname()[1], silent.getsockname()[1], flush=True)
sys.stdin.read()
