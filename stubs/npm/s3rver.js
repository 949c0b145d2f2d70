// Starts the S3 emulator @20minutes/s3rver (from npm) with its own command line: the package ships
// its CLI in lib/cli.js but no bin file. Example:
//   node stubs/npm/s3rver.js -a 127.0.0.1 -p 4568 -d /tmp/s3 --configure-bucket documentos
require('@20minutes/s3rver/lib/cli.js').parseAsync(process.argv).catch((erro) => {
  console.error(erro.message)
  process.exit(1)
})
