# Stand-in for the DTU's bootloader (local firmware update); see updater.cs for the frames.
# Placeholder: the updater's side fills it.


class Bootloader:
    def __init__(self, write, image_path, version=None):
        """write(bytes) sends to the host; image_path receives the image; version, when given, is the only one accepted."""
        raise NotImplementedError

    def feed(self, data):
        """Takes bytes from the host; returns False once the bootloader is done (finished or aborted)."""
        raise NotImplementedError
